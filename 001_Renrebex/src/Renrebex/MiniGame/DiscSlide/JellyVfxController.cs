/*
 * Drives one jelly piece's visuals on top of MiniGameObject. Each unpaused OnUpdate moves the
 * piece toward a random wobble target, fades the glow colour toward black and steps the eye
 * frames. Body and eye shapes are chosen by moving the texture offsets on the jelly and glow
 * materials across a grid of half-size tiles. Callers start the glow, the final-merge particles
 * and the trails, and pass a pointer position that becomes a stretch amount on
 * JellySpringController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGame.DiscSlide
{
  public class JellyVfxController : MiniGameObject
  {
    [SerializeField]
    public PogController PogController;
    [SerializeField]
    public JellySpringController JellySpringController;
    [SerializeField]
    private Renderer JellyRenderer;

    [Header("Wobble VFX")]
    [SerializeField]
    private float dampTime = 1.4f;
    [SerializeField]
    private float wobbleAmountXMin = -0.2f;
    [SerializeField]
    private float wobbleAmountXMax = 0.2f;
    [SerializeField]
    private float wobbleAmountYMin = -0.2f;
    [SerializeField]
    private float wobbleAmountYMax = 0.2f;
    [SerializeField]
    private float wobbleFrequency = 0.5f;

    /// <summary>
    /// Anchor captured at initialisation; the wobble targets are offsets from it, and reset and
    /// disable restore it.
    /// </summary>
    private Vector3 originalPosition;
    private Vector3 targetPosition;
    private Vector3 currentVelocity;
    private float wobbleTimer;
    private bool WobbleActive = true;

    [Header("Glow VFX")]
    [SerializeField]
    private float glowFadeSpeed = 1;
    private int colorID;

    [SerializeField]
    private float glowTimer;
    [SerializeField]
    private Renderer glowRenderer;
    [SerializeField]
    private Color glowStartColor;

    [Header("Trail PS")]
    [SerializeField]
    private ParticleSystem refractionTrailPS;
    [SerializeField]
    private ParticleSystem glowTrailPS;

    [Header("Final Merge PS")]
    [SerializeField]
    private ParticleSystem finalMergePS1;
    [SerializeField]
    private ParticleSystem finalMergePS2;
    [SerializeField]
    private ParticleSystem finalMergePS3;
    [SerializeField]
    private PogTypeColorMap[] pogTypeColorMap;

    [Header("Rocket PS")]
    [SerializeField]
    public ParticleSystem RocketTrailPS;
    [SerializeField]
    public ParticleSystem RocketShakePS;

    [Header("Eyes VFX")]
    [SerializeField]
    private float EyeAnimationSpeed = 1.0f;
    [SerializeField]
    private int EyeAnimationInterval = 701;
    private float EyeTimer = 0.0f;
    private const int NrFacialExpressions = 4;
    private int mainTexOffsetID;
    private int alphaTexOffsetID;
    private int eyeTexOffsetID;

    [Header("Jelly Variation")]
    [SerializeField]
    private int jellyShapeIndex = 2;
    [SerializeField]
    private int jellyEyeIndex = 1;

    protected override void Awake()
    {
      base.Awake();
      Initialize();
    }

    protected override void OnInitialize()
    {
      wobbleTimer = 0;
      originalPosition = transform.localPosition;
      targetPosition = originalPosition;
      colorID = Shader.PropertyToID("_Color");
      alphaTexOffsetID = Shader.PropertyToID("_AlphaTex_ST");
      mainTexOffsetID = Shader.PropertyToID("_MainTex_ST");
      eyeTexOffsetID = Shader.PropertyToID("_EyesTex_ST");
      // A timer of 1 leaves one more glow update, which writes black, after which the glow stays
      // idle until StartGlowVfx.
      glowTimer = 1;
      // Overrides the serialized shape with a random draw from Util.StaticRandom at each
      // initialisation.
      jellyShapeIndex = Util.StaticRandom.Next(0, 4);
      SetJellyShape(jellyShapeIndex);
      SetJellyEyeShape(jellyEyeIndex);
    }

    public override void OnReset()
    {
      wobbleTimer = 0;
      glowTimer = 1;
      EyeTimer = 0;
      transform.localPosition = originalPosition;
      // Eye index 0 shows the first eye frame.
      SetJellyEyeShape(0);
      // Passing the jelly's own position gives a distance of 0, so the stretch amount is 0.
      SetJellyStrech(transform.position);
      SetTrailEnabled(true);
    }

    public override void SetPaused(bool paused)
    {
      base.SetPaused(paused);
    }

    private void OnDisable()
    {
      transform.localPosition = originalPosition;
    }

    protected override void OnUpdate()
    {
      if (!enabled)
      {
        return;
      }

      if (Paused)
      {
        return;
      }

      WobbleVfxUpdate();
      GlowVfxUpdate();
      EyeAnimationUpdate();
    }

    public void SetWobbleActive(bool active)
    {
      WobbleActive = active;
    }

    private void WobbleVfxUpdate()
    {
      if (!WobbleActive)
      {
        return;
      }

      wobbleTimer += Time.deltaTime;

      // wobbleFrequency acts as a period in seconds: 0.5 picks a new random target twice a second.
      if (wobbleTimer > wobbleFrequency)
      {
        float randomX = Util.StaticRandom.NextFloat(wobbleAmountXMin, wobbleAmountXMax);
        float randomY = Util.StaticRandom.NextFloat(wobbleAmountYMin, wobbleAmountYMax);
        targetPosition = originalPosition + new Vector3(randomX, randomY, 0);
        wobbleTimer = 0;
      }

      // SmoothDamp eases toward the target, and currentVelocity carries the easing state between
      // frames.
      transform.localPosition = Vector3.SmoothDamp(transform.localPosition, targetPosition, ref currentVelocity, dampTime);
    }

    private void GlowVfxUpdate()
    {
      if (glowRenderer == null)
      {
        return;
      }

      if (glowTimer <= 1)
      {
        glowTimer += Time.deltaTime * glowFadeSpeed;
        Color color = Color.Lerp(glowStartColor, Color.black, glowTimer);
        glowRenderer.material.SetColor(colorID, color);
      }
    }

    public void StartGlowVfx(float startColorValue)
    {
      // Maps a 0–255 brightness to a grey start colour, for example 255 gives white.
      float colorValue = startColorValue / 255;
      glowStartColor = new Color(colorValue, colorValue, colorValue, 1);
      glowTimer = 0;
    }

    public void StartFinalMergeVfx(PogType pogType)
    {
      // The loop does not stop at the first match, so the last matching entry's colours win. If
      // nothing matches, the previous colours are kept and the effect still plays.
      for (int i = 0; i < pogTypeColorMap.Length; ++i)
      {
        if (pogTypeColorMap[i].PogType == pogType)
        {
          var main = finalMergePS1.main;
          main.startColor = pogTypeColorMap[i].FinalMergeAdditiveColor;

          main = finalMergePS2.main;
          main.startColor = pogTypeColorMap[i].FinalMergeDiffuseColor;

          main = finalMergePS3.main;
          main.startColor = pogTypeColorMap[i].FinalMergeGlowColor;
        }
      }

      finalMergePS1.Play();
    }

    public void EyeAnimationUpdate()
    {
      // As EyeTimer runs from 0 to 1, frames 0 to 3 show in turn. The step that passes 1 gives 4
      // or more, which SetJellyEyeShape clamps to 4, and that frame stays.
      if (EyeTimer <= 1)
      {
        EyeTimer += Time.deltaTime * EyeAnimationSpeed;
        SetJellyEyeShape((int)(EyeTimer * NrFacialExpressions));
      }

      // Restarts the eye sequence whenever StaticRandom returns 0, so a larger
      // EyeAnimationInterval makes restarts rarer.
      if (Util.StaticRandom.Next(0, EyeAnimationInterval) == 0)
      {
        EyeTimer = 0;
      }
    }

    public void SetJellyShape(int index)
    {
      if (JellyRenderer == null)
      {
        return;
      }

      if (glowRenderer == null)
      {
        return;
      }

      // Tiles are half the texture in each axis: index 0 gives offset (0,0), 1 gives (0.5,0), 2
      // gives (0,0.5) and 3 gives (0.5,0.5).
      float offsetX = (index % 2) * 0.5f;
      float offsetY = ((int)(index / 2f)) * 0.5f;
      JellyRenderer.material.SetVector(mainTexOffsetID, new Vector4(0.5f, 0.5f, offsetX, offsetY));
      glowRenderer.material.SetVector(alphaTexOffsetID, new Vector4(0.5f, 0.5f, offsetX, offsetY));
    }

    public void SetJellyEyeShape(int index)
    {
      if (index > 4)
      {
        index = 4;
      }

      float offsetX = (index % 2) * 0.5f;
      // Same layout shifted up by 0.5: index 0 gives (0,0.5), 3 gives (0.5,1) and 4 gives (0,1.5).
      float offsetY = ((int)(index / 2f)) * 0.5f + 0.5f;
      JellyRenderer.material.SetVector(eyeTexOffsetID, new Vector4(0.5f, 0.5f, offsetX, offsetY));
    }

    public void ChangeJellyShape()
    {
      int newIndex = -1;

      // Draws again until the index differs from the current one, so the random source must be
      // able to return another value.
      do
      {
        newIndex = Util.StaticRandom.Next(0, 4);
      }
      while (newIndex == jellyShapeIndex);

      SetJellyShape(newIndex);
      jellyShapeIndex = newIndex;
    }

    public void SetJellyStrech(Vector3 mousePosition)
    {
      if (JellySpringController == null)
      {
        return;
      }

      // Distance in the XY plane minus 0.5, clamped to 0–0.3. A distance of 0.7 gives 0.2, 0.4
      // gives 0 and 1.2 gives 0.3.
      float strechAmount = Mathf.Clamp(Vector2.Distance(mousePosition, transform.position) - 0.5f, 0, 0.3f);
      // Sent as an upward stretch, which reaches the shader only while the spring controller's
      // custom override is enabled.
      JellySpringController.SetCustomDirectionAndSpeed(new Vector4(0, 1, 0, strechAmount));
    }

    public void SetTrailEnabled(bool enabled)
    {
      // Both trail systems must be assigned, or neither one is started or stopped.
      if (refractionTrailPS == null)
      {
        return;
      }

      if (glowTrailPS == null)
      {
        return;
      }

      if (enabled)
      {
        refractionTrailPS.Play();
        glowTrailPS.Play();
      }
      else
      {
        glowTrailPS.Stop();
        refractionTrailPS.Stop();
      }
    }

    public void SetMergeVfxEnabled(bool enabled)
    {
      finalMergePS1.gameObject.SetActive(enabled);
    }
  }

  /// <summary>
  /// Holds the three final-merge particle colours for one pog type.
  /// </summary>
  [System.Serializable]
  public class PogTypeColorMap
  {
    public PogType PogType;
    public Color FinalMergeAdditiveColor;
    public Color FinalMergeDiffuseColor;
    public Color FinalMergeGlowColor;
  }
}
