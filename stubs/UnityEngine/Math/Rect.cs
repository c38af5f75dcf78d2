/*
 * Engine stand-in for Unity's Rect, a 2D rectangle given by its lower-left corner and its size, and
 * RectOffset, the four insets a layout group keeps around its children.
 */
using System;

namespace UnityEngine {
	[Serializable]
	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	[Serializable]
	public class RectOffset {
		public int left;
		public int right;
		public int top;
		public int bottom;
	}
}
