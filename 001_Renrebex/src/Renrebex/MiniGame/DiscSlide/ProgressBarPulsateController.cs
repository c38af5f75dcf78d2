/*
 * Pulses the progress bar's scale and a shine image's alpha while the low-moves alert runs,
 * playing the moves-left sound on a timer. A separate one-shot scale pulse plays when extra moves
 * arrive. Both effects advance on scaled time in OnUpdate, and RunVfx, StopVfx and
 * RunExtraMovesVfx only switch them on or off.
 */
using UnityEngine;
using Renrebex.UI;
using Renrebex.MiniGame;

namespace Renrebex.MiniGame.DiscSlide
{
  public class ProgressBarPulsateController : MiniGameObject
  {
    [SerializeField]
    private float MinScale = 0.5f;
    [SerializeField]
    private float MaxScale = 1.5f;
    [SerializeField]
    private float VfxSpeed = 1;
    [SerializeField]
    private float ExtraMovesVfxSpeed;
    [SerializeField]
    private float MinShine;
    [SerializeField]
    private float MaxShine;
    [SerializeField]
    private AnimationCurve ScaleCurve;
    [SerializeField]
    private AnimationCurve ShineCurve;
    [SerializeField]
    private AtlasImage AlertShine;

    private const float ExtraMovesVfxDration = 1;

    private float ShineVfxTime = 0;
    /// <summary>
    /// Starting at float.MaxValue keeps the extra-moves pulse idle until RunExtraMovesVfx sets the
    /// timer to 0.
    /// </summary>
    private float ExtraMovesVfxTime = float.MaxValue;
    private float VfxTime;
    private float VfxSoundTime;
    private bool LowMovesAlert;
    private Vector3 InitialScale;
    private Color ShineColor;
    private int AlertSoundCount;

    protected override void OnUpdate()
    {
      if (Paused)
      {
        return;
      }

      // The pulse lasts until the timer reaches 1, so an ExtraMovesVfxSpeed of 2 gives 0.5 s.
      if (ExtraMovesVfxTime < ExtraMovesVfxDration)
      {
        ExtraMovesVfxTime += Time.deltaTime * ExtraMovesVfxSpeed;

        UpdateExtraMovesVfx();
      }

      if (LowMovesAlert)
      {
        VfxTime += Time.deltaTime * VfxSpeed;
        ShineVfxTime += Time.deltaTime * VfxSpeed;

        // The sound plays when the countdown reaches 0 and the countdown restarts at 1. With
        // VfxSpeed 2 that is twice a second, and AlertSoundCount tells the sound call which repeat
        // this is.
        if (VfxSoundTime <= 0)
        {
          GameController.Instance.SoundController.PlayMovesLeft(GameController.Instance.PlayerController.MovesLeft, AlertSoundCount);
          AlertSoundCount++;
          VfxSoundTime = 1;
        }
        else
        {
          VfxSoundTime -= Time.deltaTime * VfxSpeed;
        }

        // Runs after the extra-moves pulse, so while both are active the alert's scale is the one
        // shown.
        UpdateVfx();
      }
    }

    protected override void OnInitialize()
    {
      // Captures the starting scale and shine colour before OnReset restores them.
      InitialScale = transform.localScale;
      ShineColor = AlertShine.color;
      OnReset();
    }

    public override void OnReset()
    {
      LowMovesAlert = false;
      transform.localScale = InitialScale;
      AlertShine.enabled = false;
    }

    public void RunVfx()
    {
      // Only the shine time restarts; VfxTime keeps running from its previous value across alerts.
      ShineVfxTime = 0;
      LowMovesAlert = true;
      AlertShine.enabled = true;
      AlertSoundCount = 0;
    }

    public void StopVfx()
    {
      LowMovesAlert = false;
      AlertShine.enabled = false;
    }

    public void RunExtraMovesVfx()
    {
      // Extra moves end the alert only when the moves left now exceed the blink threshold.
      if (GameController.Instance.PlayerController.MovesLeft > GameController.Instance.MovesProgressBarBlinkLastNMoves)
      {
        StopVfx();
      }

      ExtraMovesVfxTime = 0;
    }

    private void UpdateVfx()
    {
      float value = ScaleCurve.Evaluate(VfxTime);
      float scale = Mathf.Lerp(MinScale, MaxScale, value);
      transform.localScale = new Vector3(scale, scale, scale);

      float shineValue = ShineCurve.Evaluate(ShineVfxTime);
      float shine = Mathf.Lerp(MinShine, MaxShine, shineValue);
      ShineColor.a = shine;
      AlertShine.color = ShineColor;
    }

    private void UpdateExtraMovesVfx()
    {
      float value = ScaleCurve.Evaluate(ExtraMovesVfxTime);
      float scale = Mathf.Lerp(MinScale, MaxScale, value);
      transform.localScale = new Vector3(scale, scale, scale);
    }
  }
}
