/*
 * Fades a renderer's colour from a grey start colour to black. StartGlowVfx sets that colour from
 * a 0–255 brightness and restarts the timer, and Update advances the fade each frame until the
 * timer passes 1.
 */
using UnityEngine;

public class JellyGlowController : MonoBehaviour {

  [SerializeField]
  private float glowFadeSpeed = 1;
  private int colorID;

  [SerializeField]
  private float glowTimer;
  [SerializeField]
  private Renderer glowRenderer;
  [SerializeField]
  private Color glowStartColor;

  private void Awake() {
    colorID = Shader.PropertyToID("_Color");
    glowTimer = 0;
  }

  private void Update () {
    if (glowTimer <= 1) {
      glowTimer += Time.deltaTime * glowFadeSpeed;
      Color color = Color.Lerp(glowStartColor, Color.black, glowTimer);
      glowRenderer.material.SetColor(colorID, color);
    }
  }

  public void StartGlowVfx(float startColorValue) {
    // Takes a 0–255 brightness, so 128 gives a grey of about 0.5 in each channel.
    float colorValue = startColorValue / 255;
    glowStartColor = new Color(colorValue, colorValue, colorValue, 1);
    glowTimer = 0;
  }
}
