/*
 * Lets a visual point trail behind this object's transform on a damped spring and feeds the lag to
 * the shader property _DirectionAndSpeed. LateUpdate first adds any pending force to the lagging
 * position, then steps the spring in fixed FrameTime steps. Each step writes a direction (squash
 * or local velocity) and a speed, scaled by a decaying impact factor, to this renderer and to the
 * extra Renderers. Reset, AddSpringForce, SetSquashForce and SetImpactFactor only set state that
 * the next LateUpdate consumes.
 */
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
  public class JellySpringController : MonoBehaviour
  {
    public Vector3 Velocity { get; private set; }
    public bool Paused;

    public float SpringConstant = 15f;
    public float SpringDamp = 5.0f;
    public float SpringMass = 1.0f;
    public float MaxVelocity = 1000.0f;
    public float ScaleVelocity = 1.0f;
    public float FrameRate = 60.0f;
    /// <summary>
    /// Caps the spring steps per frame; time owed beyond the cap stays in CurrentFrameTime for
    /// later frames.
    /// </summary>
    public int MaxSubFrameIterations = 2;
    public float Blend = 1.0f;
    public Renderer[] Renderers = new Renderer[0];

    private Vector3 CurrentPosition = Vector3.zero;
    private Renderer _Renderer;
    public Vector4 DirectionAndSpeed;
    private int DirectionAndSpeedPropertyID;
    private bool ResetPosition = false;
    private float FrameTime = 1 / 60.0f;
    private float CurrentFrameTime = 0;
    private Vector3 Force = Vector3.zero;
    private Vector3 SquashDirection = Vector3.zero;
    /// <summary>
    /// Multiplies the vector sent to the shader, so while it is 0 the materials receive a zero
    /// vector.
    /// </summary>
    private float impactFactor;
    private float impactDamp;
    private bool IsActive = true;

    [SerializeField]
    private bool overrideDirectionAndSpeed;
    [SerializeField]
    private Vector4 customDirectionAndSpeed;

    public void Reset()
    {
      ResetPosition = true;
    }

    /// <summary>
    /// Adds to the offset pending for the next LateUpdate and drops any squash, so the shader
    /// direction follows the velocity again.
    /// </summary>
    public void AddSpringForce(Vector3 force)
    {
      Force += force;
      SquashDirection = Vector3.zero;
    }

    /// <summary>
    /// Replaces the pending offset, and its direction becomes the squash axis until the speed falls
    /// below 0.001.
    /// </summary>
    public void SetSquashForce(Vector3 force)
    {
      SquashDirection = force.normalized;
      Force = force;
    }

    public void SetCustomDirectionAndSpeed(Vector4 customDirectionAndSpeed)
    {
      this.customDirectionAndSpeed = customDirectionAndSpeed;
    }

    public void SetCustomDirectionAndSpeedEnabled(bool enabled)
    {
      overrideDirectionAndSpeed = enabled;
    }

    public void SetImpactFactor(float factor, float damp)
    {
      impactFactor = factor;
      impactDamp = damp;
    }

    /// <summary>
    /// Semi-implicit Euler: velocity is updated first and the new velocity moves the position. With
    /// curpos 0, tarpos 1, velocity 0, k 15, damp 5, mass 1 and dt 1/60, accel is 15, velocity
    /// becomes 0.25 and the result is about 0.0042.
    /// </summary>
    private Vector3 CameraSpringDamp(ref Vector3 velocity, Vector3 curpos, Vector3 tarpos, float springconst, float dampconst, float mass, float dt)
    {
      Vector3 f_spring = (tarpos - curpos) * springconst;
      Vector3 f_damp = velocity * dampconst;
      Vector3 f = (f_spring - f_damp);
      Vector3 accel = f / mass;
      velocity += accel * dt;
      return curpos + velocity * dt;
    }

    private void SetMaterialProperties(Vector4 directionAndSpeed)
    {
      // Without a renderer on this object nothing is written, not even to the extra Renderers.
      if (_Renderer == null)
      {
        return;
      }

      // When enabled, the custom vector replaces whatever was passed, including the zero vector
      // sent from OnDisable.
      if (overrideDirectionAndSpeed)
      {
        directionAndSpeed = customDirectionAndSpeed;
      }

      _Renderer.material.SetVector(DirectionAndSpeedPropertyID, directionAndSpeed);

      if (Renderers != null)
      {
        for (int i = 0; i < Renderers.Length; i++)
        {
          if (Renderers[i] != null)
            Renderers[i].material.SetVector(DirectionAndSpeedPropertyID, directionAndSpeed);
        }
      }
    }

    void Awake()
    {
      _Renderer = GetComponent<Renderer>();
      DirectionAndSpeed = new Vector4(0, 0, 0, 0);
      DirectionAndSpeedPropertyID = Shader.PropertyToID("_DirectionAndSpeed");
      FrameTime = 1 / FrameRate;
      impactFactor = 0;
    }

    void OnEnable()
    {
      Reset();
    }

    void OnDisable()
    {
      SetMaterialProperties(Vector4.zero);
    }

    private void UpdateImpactFactor()
    {
      // Decreases linearly at impactDamp per second and is clamped to 0–1.2. A factor of 1 with
      // damp 2 reaches 0 after 0.5 s.
      if (impactFactor > 0)
      {
        impactFactor -= Time.deltaTime * impactDamp;
        impactFactor = Mathf.Clamp(impactFactor, 0, 1.2f);
      }
    }

    void LateUpdate()
    {
      if (!IsActive)
      {
        return;
      }

      if (Paused)
      {
        return;
      }

      if (ResetPosition)
      {
        // Snaps the lag to the transform and sets CurrentFrameTime to one FrameTime, so exactly
        // one step runs on this frame.
        ResetPosition = false;
        CurrentPosition = transform.position;
        Velocity = Vector3.zero;
        _Renderer.material.SetVector(DirectionAndSpeedPropertyID, Vector4.zero);
        CurrentFrameTime = FrameTime;
      }
      else
      {
        CurrentFrameTime += Time.deltaTime;
      }

      // The pending force moves the lagging position directly, then is cleared so it applies once.
      CurrentPosition += Force;
      Force = Vector3.zero;

      int iterations = 0;

      // With MaxSubFrameIterations 2 and a 60 fps step, a 0.05 s frame owes three steps. Two run
      // and about 0.0167 s carries over to the next frame.
      while (CurrentFrameTime >= FrameTime && iterations++ < MaxSubFrameIterations)
      {
        CurrentFrameTime -= FrameTime;
        Vector3 velocity = Velocity;
        CurrentPosition = CameraSpringDamp(ref velocity, CurrentPosition, transform.position, SpringConstant, SpringDamp, SpringMass, FrameTime);
        Velocity = velocity;

        // Materials are not updated while time is stopped.
        if (Time.deltaTime > 0)
        {
          float speed = Mathf.Min(Velocity.magnitude * Blend, MaxVelocity);
          DirectionAndSpeed = new Vector4(0, 0, 0, 0);

          if (SquashDirection.sqrMagnitude > 0)
          {
            DirectionAndSpeed = SquashDirection.normalized;
            DirectionAndSpeed.w = -speed;

            // A squash ends once the spring has nearly settled, and later steps use the velocity
            // direction.
            if (speed < 0.001f)
            {
              SquashDirection = Vector3.zero;
            }
          }
          else
          {
            // Velocity is taken into local space for the shader; a zero velocity gives a zero
            // direction.
            DirectionAndSpeed = transform.InverseTransformDirection(Velocity.normalized);
            DirectionAndSpeed.w = speed * ScaleVelocity;
          }

          // Set effect
          SetMaterialProperties(DirectionAndSpeed * -impactFactor);
        }
      }

      // Decays once per LateUpdate, even when no spring step ran.
      UpdateImpactFactor();
    }

    /// <summary>
    /// Toggles the simulation without disabling the component: true schedules a position reset and
    /// false zeroes the materials.
    /// </summary>
    public void SetActive(bool active)
    {
      IsActive = active;

      if (active)
      {
        OnEnable();
      }
      else
      {
        OnDisable();
      }
    }
  }
}
