/*
 * A scroll rect for a list longer than the cells it holds. Its content holds the cells from top to
 * bottom. When the view comes within half a cell of the content's top, the content moves down by
 * one cell and OnNextSpawned hands over the top cell, which is now to show the next data; near the
 * bottom, the content moves up and OnPreviousSpawned hands over the bottom cell. BlockToNext and
 * BlockToPrevious are set while there is no data that way, and SetFullScrollView(true) lets the
 * view scroll over the content as it is, without spawning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.UI {
	public class InfiniteScrollRect : ScrollRect {

		public Action<RectTransform> OnNextSpawned;
		public Action<RectTransform> OnPreviousSpawned;

		public bool BlockToNext { get; set; }
		public bool BlockToPrevious { get; set; }

		private bool FullScrollView;

		public void SetFullScrollView(bool full) {
			FullScrollView = full;
		}

		protected override void LateUpdate() {
			if (!FullScrollView && content != null && content.childCount > 0) {
				RectTransform top = content.GetChild(0) as RectTransform;
				RectTransform bottom = content.GetChild(content.childCount - 1) as RectTransform;
				Rect view = (viewport != null ? viewport : GetComponent<RectTransform>()).rect;
				// How far the content reaches above and below the view.
				float above = content.anchoredPosition.y;
				float below = content.rect.height - view.height - above;

				if (!BlockToNext && above < top.rect.height * 0.5f) {
					content.anchoredPosition += new Vector2(0, top.rect.height);
					if (OnNextSpawned != null) {
						OnNextSpawned(top);
					}
				} else if (!BlockToPrevious && below < bottom.rect.height * 0.5f) {
					content.anchoredPosition -= new Vector2(0, bottom.rect.height);
					if (OnPreviousSpawned != null) {
						OnPreviousSpawned(bottom);
					}
				}
			}

			base.LateUpdate();
		}
	}
}
