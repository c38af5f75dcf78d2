/*
 * Plays a one-shot flash on a UI image. TriggerScreenFlash resets and starts it, and OnUpdate sets
 * the alpha from Curve while time runs from 0 to 1 at Speed. Passing 1, or pausing, restores the
 * image's starting colour.
 */
using Renrebex.MiniGame;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFlash :MiniGameObject {
  [SerializeField]
  private float Speed = 1;
  [SerializeField]
  private AnimationCurve Curve;
  [SerializeField]
  private Image Image;

  private float AnimationTime;
  private Color Color;
  private Color InitialColor;
  private bool Animate;

  protected override void OnInitialize() {
    InitialColor = Image.color;
    OnReset();
  }

  protected override void OnUpdate() {
    if (Paused) {
      return;
    }

    if (!Animate) {
      return;
    }

    AnimationTime += Time.deltaTime * Speed;

    // Past 1 the image is reset instead of drawn, so a Speed of 2 gives a half-second flash.
    if (AnimationTime > 1) {
      OnReset();
      return;
    }

    Color.a = Curve.Evaluate(AnimationTime);
    Image.color = Color;
  }

  public override void OnReset() {
    AnimationTime = 0;
    Animate = false;
    Color = InitialColor;
    Image.color = InitialColor;
  }

  protected override void OnPause() {
    OnReset();
  }

  public void TriggerScreenFlash() {
    OnReset();
    Animate = true;
  }
}
