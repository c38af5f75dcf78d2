/*
 * Central hub for scene-wide effects in the disc-slide game. It moves and plays or emits particle
 * systems at given positions and forwards camera-shake and screen-flash requests. It also runs two
 * curve-driven timers: the background's _FlareIntensity glow and the game-over overlay's alpha.
 * Each timer is idle at 1 or more and restarts when its Start method sets it to 0. OnUpdate
 * advances the overlay even while paused, but the glow and the flash only while unpaused.
 */
using UnityEngine;
using Renrebex.UI;
using UnityEngine.UI;
using Renrebex.MiniGame;

namespace Renrebex.MiniGame.DiscSlide
{
  public class VfxController : MiniGameObject
  {
    [Header("Jelly PS")]
    [SerializeField]
    private ParticleSystem JellyMergePS;
    [SerializeField]
    private ParticleSystem JellyMergeFinalPS;
    [SerializeField]
    private ParticleSystem JellyIceCrackPS;
    [SerializeField]
    private ParticleSystem JellyIceCrackFinalPS;
    [SerializeField]
    private int IceParticlesEmitAmount = 30;

    [Header("Camera Shake")]
    [SerializeField]
    private CameraShake CameraShake;

    [Header("Screen Flash")]
    [SerializeField]
    private ScreenFlash ScreenFlash;

    [Header("Screen Glow")]
    [SerializeField]
    private Renderer backgroundRenderer;
    [SerializeField]
    private AnimationCurve screenGlowAnimationCurve;
    [SerializeField]
    private float screenGlowSpeed;
    private float screenGlowTime = 0;
    private int screenGlowIntensityID;

    [Header("Game Over Overlay")]
    [SerializeField]
    private Image overlayImage;
    [SerializeField]
    private Color ovelayColor;
    [SerializeField]
    private AnimationCurve overlayAlphaAnimationCurve;
    [SerializeField]
    private float overlaySpeed;
    public float overlayTimer = 0;

    [Header("Mariachi Confetti")]
    [SerializeField]
    private ParticleSystem Confetti;

    protected override void Awake()
    {
      base.Awake();
      Initialize();
    }

    protected override void OnUpdate()
    {
      // Runs before the pause check, so the game-over overlay keeps fading in while the game is
      // paused.
      GameOverOverlayUpdate();

      if (Paused)
      {
        return;
      }

      ScreenGlowUpdate();
      // ScreenFlash is advanced here through CustomUpdate, and SetPaused forwards the pause state
      // to it.
      ScreenFlash.CustomUpdate();
    }

    protected override void OnInitialize()
    {
      // A glow time of 0 lets the glow curve play once after initialisation. OnReset instead sets
      // it to 1 and writes intensity 1 directly.
      screenGlowTime = 0f;
      overlayTimer = 1;
      screenGlowIntensityID = Shader.PropertyToID("_FlareIntensity");
      ScreenFlash.Initialize();
    }

    public override void OnReset()
    {
      screenGlowTime = 1;
      overlayTimer = 1;
      backgroundRenderer.material.SetFloat(screenGlowIntensityID, 1);
      ScreenFlash.OnReset();
    }

    public override void SetPaused(bool paused)
    {
      base.SetPaused(paused);
      ScreenFlash.SetPaused(Paused);
    }

    private void ScreenGlowUpdate()
    {
      if (backgroundRenderer == null)
      {
        return;
      }

      if (screenGlowTime < 1)
      {
        // The last step can pass 1, so the curve is evaluated once slightly beyond 1.
        screenGlowTime += Time.deltaTime * screenGlowSpeed;
        float intensity = screenGlowAnimationCurve.Evaluate(screenGlowTime);
        backgroundRenderer.material.SetFloat(screenGlowIntensityID, intensity);
      }
    }

    private void GameOverOverlayUpdate()
    {
      if (overlayTimer < 1)
      {
        overlayTimer += Time.deltaTime * overlaySpeed;
        float alpha = overlayAlphaAnimationCurve.Evaluate(overlayTimer);
        // Only the alpha comes from the curve; the image keeps its current RGB.
        Color color = overlayImage.color;
        color.a = alpha;
        overlayImage.color = color;
      }
    }

    public void StartJellyMergeEffect(Vector3 pos)
    {
      JellyMergePS.transform.position = pos;
      JellyMergePS.Play();
    }

    public void StartJellyMergeFinalEffect(Vector3 pos)
    {
      JellyMergeFinalPS.transform.position = pos;
      JellyMergeFinalPS.Play();
    }

    public void EmitIceHitParticles(Vector3 pos)
    {
      JellyIceCrackPS.transform.position = pos;
      // Emit spawns a fixed burst at once, unlike the merge effects, which Play the system.
      JellyIceCrackPS.Emit(IceParticlesEmitAmount);
    }

    public void EmitIceBreakParticles(Vector3 pos)
    {
      JellyIceCrackFinalPS.transform.position = pos;
      JellyIceCrackFinalPS.Emit(IceParticlesEmitAmount);
    }

    public void StartCameraShake()
    {
      CameraShake.StartShake();
    }

    public void StartScreenGlowEffect()
    {
      screenGlowTime = 0;
    }

    public void StartGameOverOverlayEffect()
    {
      overlayTimer = 0;
    }

    public void TriggerScreenFlash()
    {
      ScreenFlash.TriggerScreenFlash();
    }

    public void EmitConfetti()
    {
      Confetti.Play();
    }
  }
}
