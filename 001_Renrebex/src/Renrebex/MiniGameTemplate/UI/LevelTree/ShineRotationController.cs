/*
 * Spins its transform about the Z axis every frame at RotationSpeed degrees per smoothed second,
 * keeping the X and Y rotation at zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
	public class ShineRotationController : MonoBehaviour
	{
		[SerializeField]
		private float RotationSpeed = 1.0f;

		private void Update()
		{
			float angle = transform.localEulerAngles.z + Time.smoothDeltaTime * RotationSpeed;
			transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
		}
	}
}
