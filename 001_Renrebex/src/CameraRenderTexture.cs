/*
 * Redirects this object's camera into a screen-sized render texture created at start, hands that
 * texture to a material as its background texture, and destroys the texture along with the object.
 */
using UnityEngine;

public class CameraRenderTexture : MonoBehaviour
{
    [SerializeField]
    private Material renderMaterial;

    private Camera renderCamera;
    private RenderTexture renderTexture;

    private void Start()
    {
        if (this.enabled)
        {
            renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
            renderMaterial.SetTexture("_BackgroundTex", renderTexture);

            renderCamera = GetComponent<Camera>();
            renderCamera.targetTexture = renderTexture;
        }
    }

    private void OnDestroy()
    {
        if (renderTexture != null)
        {
            Destroy(renderTexture);
        }
    }
}
