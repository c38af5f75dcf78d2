/*
 * Shows a launch arrow around a dragged pog, rotated, scaled and offset from the drag distance,
 * and hidden when paused or reset.
 */
using Renrebex.MiniGame;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
	public class IndicatorController : MiniGameObject
	{
		#region Unity Editor
		[SerializeField]
		private GameObject Arrow;
		[SerializeField]
		private Vector2 ScaleMin = Vector2.one * 0.3f;
		[SerializeField]
		private Vector2 ScaleMax = Vector2.one;
		[SerializeField]
		private float DistanceMin = 0.5f;
		[SerializeField]
		private float DistanceMax = 1f;
		#endregion

		#region Main Functions
		protected override void OnInitialize()
        {

        }

		public override void OnReset()
		{
			ToggleIndicator(false);
		}

		public override void SetPaused(bool paused)
		{
			base.SetPaused(paused);

			if (paused)
			{
				ToggleIndicator(false);
			}
		}
		#endregion

		#region Touch Handlers
		public void ToggleIndicator(bool active)
		{

			// Acts only on a real change of visibility, so the stretch sound plays once when the
			// arrow appears, starting from zero scale.
			if (active && active != gameObject.activeSelf)
			{				
				GameController.Instance.SoundController.PlayStretchPog();
				gameObject.SetActive(true);
				Arrow.transform.localScale = Vector3.zero;
			}
			else if (!active && active != gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}

		public void RotateTowardsPoint(Vector3 point, out float launchDis)
		{
			float minLaunchDis = GameController.Instance.MinLaunchDistance;
			float maxLaunchDis = GameController.Instance.MaxLaunchDistance;

			Vector2 start = transform.position;
			Vector2 end = point;

			// Calculate the direction vector
			Vector2 direction = Vector2.ClampMagnitude(end - start, maxLaunchDis);

			// Calculate the angle in degrees
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg +90f;

			// Create a Quaternion representing the rotation around the Z-axis
			Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);

			// Set the rotation of the object
			transform.rotation = rotation;

			launchDis = direction.magnitude;
			float compensatedDraggedLength = MathUtils.RemapValue(launchDis, minLaunchDis, maxLaunchDis);

			Arrow.transform.localScale = Vector3.Lerp(ScaleMin, ScaleMax, compensatedDraggedLength);
			Arrow.transform.localPosition = Vector3.up * Mathf.Lerp(DistanceMin, DistanceMax, compensatedDraggedLength);

			// The arrow is visible only once the drag is longer than MinLaunchDistance.
			ToggleIndicator(launchDis > minLaunchDis);
		}
		#endregion

	}
}
