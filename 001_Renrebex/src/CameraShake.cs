using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    // How long the object should shake for.
    [SerializeField]
    private float shakeDuration;

    // Amplitude of the shake. A larger value shakes the camera harder.
    [SerializeField]
    private float shakeMagnitude;

    private Camera shakeCamera;

    // Shakes running at once; the first one keeps the position that the last one restores.
    private int runningShakes;
    private Vector3 originalCamPos;

    private void Awake()
    {
        shakeCamera = GetComponent<Camera>();
    }

    private void Update()
    {
         if (Input.GetKeyDown(KeyCode.P))
         {
             StartCoroutine(Shake());
         }
    }

    public void StartShake() {
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        float elapsed = 0.0f;
        float shake_magnitude = shakeMagnitude;

        if (runningShakes++ == 0)
        {
            originalCamPos = shakeCamera.transform.localPosition;
        }

        while (elapsed < shakeDuration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / shakeDuration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= shake_magnitude * damper;
            y *= shake_magnitude * damper;

            shakeCamera.transform.localPosition = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }
        if (--runningShakes == 0)
        {
            shakeCamera.transform.localPosition = originalCamPos;
        }
    }
}
