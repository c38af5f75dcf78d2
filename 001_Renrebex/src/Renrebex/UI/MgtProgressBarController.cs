/*
 * Extends ProgressBarController with a target value that the bar can ease toward over time. Each
 * Update picks a gradient offset on the progress material from the displayed value: green, orange
 * or red.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.UI
{
  [ExecuteInEditMode]
  public class MgtProgressBarController : ProgressBarController
  {
    [SerializeField]
    private bool AnimateColors = true;
    [SerializeField]
    private bool AnimateValue = false;

    public float ColorThreshold
    {
      get
      {
        return Threshold;
      }
      set
      {
        Threshold = value;
      }
    }

    /// <summary>
    /// The getter returns the target, not the displayed value. With AnimateValue off, the displayed
    /// value jumps to the target immediately.
    /// </summary>
    public override float Value
    {
      get
      {
        return TargetValue;
      }

      set
      {
        if (!AnimateValue)
        {
          base.Value = value;
        }

        // Each assignment restarts the easing toward the new target.
        ValueAnimationTime = 0;
        TargetValue = value;
      }
    }

    private float ValueAnimationTime = 0;
    private float ColorAnimationTime = 0;
    private float GreenOffset = 0.0f;
    private float OrangeOffset = 0.0078125f;
    private float RedOffset = 0.015625f;
    private float TargetValue = 1;
    private int GradientTextureOffsetID;

    [SerializeField]
    private float Threshold = 0.3f;
    [SerializeField]
    private float TransitionSpeed = 5;
    [SerializeField]
    private float Threshold1 = 0.8f;
    [SerializeField]
    private float Threshold2 = 0.2f;

    public void Reset(float val)
    {
      base.Value = val;
      TargetValue = val;
      ResetColor();
    }

    public void ResetColor()
    {
    }

    protected override void Awake()
    {
      base.Awake();
      // Aligns the target with the displayed value, so no easing starts on load.
      Reset(base.Value);
      GreenOffset = 0.0f;
      OrangeOffset = 0.0078125f;
      RedOffset = 0.015625f;
      GradientTextureOffsetID = Shader.PropertyToID("_GradientTextureOffset");
    }

    protected override void Update()
    {
      base.Update();

      // With the default thresholds, 0.8–1 gives green, 0.2 up to but not including 0.8 gives
      // orange, and 0 up to but not including 0.2 gives red. For example, 0.5 gives orange, and
      // values outside 0–1 leave the offset unchanged.
      if (base.Value <= 1 && base.Value >= Threshold1)
      {
        ProgressImage.material.SetFloat(GradientTextureOffsetID, GreenOffset);
      }

      if (base.Value < Threshold1 && base.Value >= Threshold2)
      {
        ProgressImage.material.SetFloat(GradientTextureOffsetID, OrangeOffset);
      }

      if (base.Value < Threshold2 && base.Value >= 0)
      {
        ProgressImage.material.SetFloat(GradientTextureOffsetID, RedOffset);
      }

      if (AnimateValue && ValueAnimationTime < 1)
      {
        float increment = TransitionSpeed * Time.deltaTime;
        ValueAnimationTime = Mathf.Min(ValueAnimationTime + increment, 1);
        // Lerps from the current displayed value with a growing t, so the bar eases in and lands
        // on the target once t reaches 1. A TransitionSpeed of 5 takes 0.2 s.
        base.Value = Mathf.Lerp(base.Value, TargetValue, ValueAnimationTime);
      }
    }
  }
}
