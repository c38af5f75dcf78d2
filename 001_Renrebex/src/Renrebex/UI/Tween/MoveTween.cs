/*
 * Moves a RectTransform's anchored position from From to To as the tween progress runs, e.g.
 * progress 0.25 from (0,0) to (100,0) gives (25,0).
 */
using UnityEngine;

namespace Renrebex.UI.Tween {
    public class MoveTween : BaseTween {
        [SerializeField] private RectTransform RectTransform;
        public Vector2 From = Vector2.zero;
        public Vector2 To = Vector2.zero;


        public override void UpdateProgress(float progress) {
            RectTransform.anchoredPosition = Vector2.Lerp(From, To, progress);
        }
    }
}
