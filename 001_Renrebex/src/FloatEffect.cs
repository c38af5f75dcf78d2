/*
 * Moves the object around its parent each frame: two Perlin noise samples, scrolled in opposite
 * directions over time, become offsets of about -1 to 1, scaled by OffsetX and OffsetY.
 */
using UnityEngine;
public class FloatEffect : MonoBehaviour
{
		[SerializeField]
		private float Speed = 0.1f;
		[SerializeField]
		private float OffsetX = 0.1f;
		[SerializeField]
		private float OffsetY = 0.1f;
		public virtual string Tag { get { return GetType().Name; } }

		private void Update()
		{
			float randOffsetX = (Mathf.PerlinNoise(transform.position.x, transform.position.y + Time.time * Speed)) * 2 -1;
			float randOffsetY = (Mathf.PerlinNoise(transform.position.x, transform.position.y - Time.time * Speed)) * 2 -1;
			// The whole local position is replaced, so the z value becomes 0.
			transform.localPosition = new Vector2( randOffsetX * OffsetX, randOffsetY * OffsetY);
		}
}
