/*
 * Renders the main camera into a screen-sized texture and shows it through a UI image that uses a
 * chromatic aberration material. The same texture is fed to a trail material every frame. StartVfx
 * sets a timer to 1, and Update counts it down and turns it into the shader's intensity, so the
 * effect pulses and then fades out. Setup and the pulse are both skipped if the component is
 * disabled when they run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGame.DiscSlide
{
    public class ChromaticAbberation : MonoBehaviour
    {
        [SerializeField]
        private Shader chromaticAbberationShader = null;
        [SerializeField]
        private Camera mainCamera = null;
        [SerializeField]
        private RawImage postProcessImage = null;
        [SerializeField]
        private Material trailMaterial = null;

        private RenderTexture chromaticAbberationRT = null;
        private Material chromaticAbberationMaterial = null;
        private int chromaticAbberationIntensityID;

        private float intensityTimer;

        [SerializeField]
        private float intensityPower = 0.006f;
        [SerializeField]
        private float intensitySpeed = 5;

        private void Awake()
        {
            if (this.enabled)
            {
                chromaticAbberationRT = new RenderTexture(Screen.width, Screen.height, 24);
                chromaticAbberationRT.Create();

                chromaticAbberationMaterial = new Material(chromaticAbberationShader);

                // The property ID is cached so the SetFloat in Update needs no string lookup each
                // frame.
                chromaticAbberationIntensityID = Shader.PropertyToID("_Intensity");

                intensityTimer = 0.0f;

                mainCamera.targetTexture = chromaticAbberationRT;
                postProcessImage.material = chromaticAbberationMaterial;
            }
        }

        private void OnDestroy()
        {
            if (chromaticAbberationRT != null)
            {
                Destroy(chromaticAbberationRT);
                Destroy(chromaticAbberationMaterial);
            }
        }

        private void Update()
        {
            if(intensityTimer >= 0.0f)
            {
                // Example: with intensitySpeed 5 at 60 fps, the timer drops about 0.083 per frame,
                // so a pulse lasts about 12 frames, or 0.2 s. The clamp caps any single step at 1.
                intensityTimer -= Mathf.Clamp(Time.deltaTime * intensitySpeed, 0.0f, 1.0f);

                // The timer's 0..1 range is mapped onto 0..intensityPower. Once the timer passes
                // below zero, the clamp writes 0 one last time and the outer check stops further
                // updates.
                float intensity = Mathf.Clamp(MathUtils.RemapValue(intensityTimer, 0.0f, 1.0f, 0.0f, intensityPower), 0.0f, 1.0f);
                chromaticAbberationMaterial.SetFloat(chromaticAbberationIntensityID, intensity);
            }

            postProcessImage.texture = chromaticAbberationRT;
            trailMaterial.SetTexture("_MainTex", chromaticAbberationRT);
        }

        public void StartVfx()
        {
            if (this.enabled)
            {
                intensityTimer = 1.0f;
            }
        }
    }
}
