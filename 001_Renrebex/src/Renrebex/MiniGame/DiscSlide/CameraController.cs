/*
 * Moves the game camera aside while a disc near the edge of the view is held, so that there is
 * room to pull it. Within GameController's edge threshold of an edge, the camera moves towards that
 * edge, the more the nearer the disc, up to the edge's maximum offset. ResetCameraOffset and
 * OnReset bring it back to where it started.
 */
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
	public class CameraController : MiniGameObject
	{
		private Vector3 StartPosition;
		private Vector3 Offset;

		protected override void Awake()
		{
			base.Awake();
			StartPosition = transform.position;
		}

		public override void OnReset()
		{
			ResetCameraOffset();
		}

		public void SetCameraOffset(Vector3 position)
		{
			GameController game = GameController.Instance;
			// The view's corners as they are without the offset.
			Vector3 min = Camera.main.ViewportToWorldPoint(Vector3.zero) - Offset;
			Vector3 max = Camera.main.ViewportToWorldPoint(Vector3.one) - Offset;

			float x = EdgeOffset(position.x - min.x, game.CameraEdgeThresholdSide, -game.MaxCameraEdgeOffsetSides)
				+ EdgeOffset(max.x - position.x, game.CameraEdgeThresholdSide, game.MaxCameraEdgeOffsetSides);
			float y = EdgeOffset(position.y - min.y, game.CameraEdgeThresholdBottom, -game.MaxCameraEdgeOffsetBottom)
				+ EdgeOffset(max.y - position.y, game.CameraEdgeThresholdTop, game.MaxCameraEdgeOffsetTop);
			SetOffset(new Vector3(x, y, 0));
		}

		public void ResetCameraOffset()
		{
			SetOffset(Vector3.zero);
		}

		/// <summary>
		/// The offset for a disc at the given distance from an edge: none beyond the threshold, the
		/// whole maxOffset at the edge.
		/// </summary>
		private static float EdgeOffset(float distance, float threshold, float maxOffset)
		{
			return maxOffset * Mathf.Clamp01(1 - distance / threshold);
		}

		private void SetOffset(Vector3 offset)
		{
			Offset = offset;
			transform.position = StartPosition + offset;
		}
	}
}
