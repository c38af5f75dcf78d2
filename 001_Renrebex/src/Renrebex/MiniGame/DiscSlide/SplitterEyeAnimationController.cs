/*
 * Plays a short eye sequence on this object's renderer by moving its main texture offset between
 * half-size tiles, then restarts it at random frames.
 */
using UnityEngine;
using Renrebex.Util;

namespace Renrebex.MiniGame.DiscSlide
{
  public class SplitterEyeAnimationController : MonoBehaviour
  {
    private int offsetID;

    private float eyeTimer = 2.0f;
    private float eyeAnimationSpeed = 4.0f;
    private Renderer splitterRenderer;

    private void Awake()
    {
      splitterRenderer = GetComponent<Renderer>();
      offsetID = Shader.PropertyToID("_MainTex_ST");
      eyeTimer = 0;
    }

    private void Update()
    {
      if (eyeTimer <= 1)
      {
        eyeTimer += Time.deltaTime * eyeAnimationSpeed;
        // At speed 4 the timer covers 0 to 1 in 0.25 s, showing frames 0 to 3. It then rests on
        // frame 4, at offset (0,1.5).
        SetSplitterShape((int)(eyeTimer * 4));
      }

      if (StaticRandom.Next(0, 501) == 0)
      {
        eyeTimer = 0;
      }
    }

    public void SetSplitterShape(int index)
    {
      if (index > 4)
      {
        index = 4;
      }

      float offsetX = (index % 2) * 0.5f;
      float offsetY = ((int)(index / 2f)) * 0.5f + 0.5f;
      splitterRenderer.material.SetVector(offsetID, new Vector4(0.5f, 0.5f, offsetX, offsetY));
    }
  }
}
