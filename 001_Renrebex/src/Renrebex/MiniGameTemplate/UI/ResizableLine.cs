/*
 * Rotates and stretches an image so it spans from one RectTransform to another, drawing a line
 * between two UI points in the editor as well as at runtime. Awake caches the image's
 * RectTransform, and Start draws the line once. LateUpdate redraws it every frame when FrameUpdate
 * is set, so moving endpoints are followed after other updates have run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Renrebex.UI;

namespace Renrebex.MiniGameTemplate.UI
{
    [ExecuteInEditMode]
    public class ResizableLine : UIBehaviour
    {
        public bool FrameUpdate;
        [SerializeField]
        private RectTransform From;
        [SerializeField]
        private RectTransform To;
        [SerializeField]
        private AtlasImage Image;

        private RectTransform LineRectTransform;

        public AtlasImage GetAtlasImage()
        {
            return Image;
        }

        public void Refresh()
        {
            SetLine(From, To);
        }

        public void SetLine(RectTransform from, RectTransform to)
        {
            From = from;
            To = to;

            if (from == null || to == null)
            {
                return;
            }

            // A SetLine call before Awake stores the endpoints but draws nothing. The Refresh in
            // Start draws them later.
            if (LineRectTransform == null)
            {
                return;
            }

            Vector3 fromPosition = from.position;
            Vector3 toPosition = to.position;

            float deltaY = toPosition.y - fromPosition.y;
            float deltaX = toPosition.x - fromPosition.x;

            float angle = 0.0f;
            // Skips Atan2 when the endpoints coincide, leaving the angle at 0. For example, from
            // (0,0) to (10,10) gives 45 degrees.
            if (deltaY != 0.0f || deltaX != 0.0f)
            {
                angle = Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg;
            }
            else
            {
                angle = 0.0f;
            }
            LineRectTransform.eulerAngles = new Vector3(0.0f, 0.0f, angle);

            // Both points are converted into from's local space, so the length is measured in
            // from's units. With from scaled 0.5, a world distance of 10 becomes a width of 20,
            // and the height is kept.
            Vector3 localFrom = from.InverseTransformPoint(fromPosition);
            Vector3 localTo = from.InverseTransformPoint(toPosition);

            Vector2 deltaSizeVector = localFrom - localTo;
            float deltaSize = deltaSizeVector.magnitude;

            LineRectTransform.sizeDelta = new Vector2(deltaSize, LineRectTransform.sizeDelta.y);
        }

        private void LateUpdate()
        {
            if (!FrameUpdate)
            {
                return;
            }

            Refresh();
        }

        protected override void Awake()
        {
            base.Awake();
            // Cached here because SetLine draws nothing while this is null.
            LineRectTransform = Image.rectTransform;
        }

        protected override void Start()
        {
            base.Start();

            Refresh();
        }
    }
}
