/*
 * Engine stand-in for uGUI's ScrollRect. Nothing scrolls by itself; the normalized positions are
 * worked out from where the content sits, taking the content to hang from the viewport's top-left
 * corner (vertical 1 is the top, horizontal 0 the left edge), and setting them moves the content.
 * After a frame in which the content moved, LateUpdate raises onValueChanged with the new position.
 */
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class ScrollRect : UIBehaviour {
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> {
		}

		public RectTransform content;
		public RectTransform viewport;

		private ScrollRectEvent OnValueChanged = new ScrollRectEvent();

		private Vector2? LastContentPosition;

		public ScrollRectEvent onValueChanged { get { return OnValueChanged; } set { OnValueChanged = value; } }

		// How far the content reaches past the viewport, per axis.
		private Vector2 Hidden {
			get {
				Rect view = (viewport != null ? viewport : GetComponent<RectTransform>()).rect;
				return new Vector2(content.rect.width - view.width, content.rect.height - view.height);
			}
		}

		// The share of the hidden length that lies below or left of the view, given how far the
		// view's lower-left edge is past the content's.
		private static float Normalized(float offset, float hidden) {
			return hidden > 0 ? offset / hidden : offset > 0 ? 1 : 0;
		}

		public float verticalNormalizedPosition {
			get { return Normalized(Hidden.y - content.anchoredPosition.y, Hidden.y); }
			set { content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - value) * Hidden.y); }
		}

		public Vector2 normalizedPosition {
			get { return new Vector2(Normalized(-content.anchoredPosition.x, Hidden.x), verticalNormalizedPosition); }
			set { content.anchoredPosition = new Vector2(-value.x * Hidden.x, (1 - value.y) * Hidden.y); }
		}

		protected virtual void LateUpdate() {
			if (content == null) {
				return;
			}
			Vector2 position = content.anchoredPosition;
			if (LastContentPosition.HasValue && LastContentPosition.Value != position) {
				onValueChanged.Invoke(normalizedPosition);
			}
			LastContentPosition = position;
		}
	}
}
