/*
 * Scrolls the layers of a background material in step with an infinite level-tree scroll view.
 * ScrollValue accumulates the distance scrolled. Each value change adds the delta of the content's
 * y position. When the scroll rect spawns a next or previous container, ScrollValue is adjusted by
 * that container's height. The total is scaled into a progress value, multiplied per layer and
 * wrapped into [0,1) as a texture offset. OnDestroy removes every subscription and destroys the
 * cloned material.
 */
using Renrebex.UI;
using UnityEngine.EventSystems;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
	using UnityEngine;
	using UnityEngine.UI;

	public class LevelTreeScrollParallax : UIBehaviour
	{
        /// <summary>
        /// Turns scroll distance into texture units. At factor 1, 10,000 units of scrolling make
        /// one full texture cycle.
        /// </summary>
        private const float ProgressFactor = 0.0001f;

		[SerializeField] private InfiniteScrollViewController ScrollViewController;
		[SerializeField] private RawImage Image;

		private float ScrollValue;
		private float PreviousScrollPosition;
		
		private InfiniteScrollRect ScrollRect;

		public string Tag => GetType().Name;

		protected override void Awake()
		{
			base.Awake();
			ScrollRect = ScrollViewController.GetScrollRect();
			ScrollRect.OnNextSpawned += OnNextSpawned;
			ScrollRect.OnPreviousSpawned += OnPreviousSpawned;
			//Making the material unique per instance, this way we don't affect any other material. or animator save values
			Image.material = Instantiate(Image.material); 
			ScrollRect.onValueChanged.AddListener(UpdateParallax);
			
			// Both values start at the current position, so the first update adds a delta of zero.
			PreviousScrollPosition = ScrollValue = ScrollRect.content.anchoredPosition.y;
			// Applies the initial offsets. The argument is ignored.
			UpdateParallax(Vector2.zero);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ScrollRect.OnNextSpawned -= OnNextSpawned;
			ScrollRect.OnPreviousSpawned -= OnPreviousSpawned;
			ScrollRect.onValueChanged.RemoveListener(UpdateParallax);
			// Destroys the copy made in Awake, not the shared asset.
			Destroy(Image.material);
		}
		
		private void OnNextSpawned(RectTransform container)
		{
			// Added for a next spawn and subtracted for a previous spawn, by the container's
			// height.
			ScrollValue += container.rect.height;
		}
	
		private void OnPreviousSpawned(RectTransform container)
		{
			ScrollValue -= container.rect.height;
		}

		private void UpdateParallax(Vector2 val)
		{
			var scrollPos = ScrollRect.content.anchoredPosition.y;
			// Example: the content moving from y = 500 to y = 300 adds 200 to ScrollValue.
			ScrollValue += PreviousScrollPosition - scrollPos;
			PreviousScrollPosition = scrollPos;

			var progress = ScrollValue * ProgressFactor;

			var moonOffset = progress * 1f;
			// Example: with progress 0.035, the moon offset is 0.035, the stars 1.05 wrap to 0.05,
			// and the overlay is 0.04445.
			moonOffset = Mathf.Repeat(moonOffset, 1.0f);
			
			var starsOffset = progress * 30f;
			starsOffset = Mathf.Repeat(starsOffset, 1.0f);
			
			var starFishOffset = progress * 1f;
			starFishOffset = Mathf.Repeat(starFishOffset, 1.0f);

			// current value - self offset()
			var contentOffsetIndex = ScrollViewController.CurrentIndex - 2;
			// Example: index 2 and normalized position 0.4 give 0.4. Index 1 with the same
			// position gives -0.6, which the check below skips.
			var bottomOffset = ScrollRect.verticalNormalizedPosition + contentOffsetIndex;
			
			var overlayOffset = progress * 1.27f;
			overlayOffset = Mathf.Repeat(overlayOffset, 1.0f);

			// materialForRendering is the material actually drawn, which here is the per-instance
			// copy.
			Image.materialForRendering.SetTextureOffset("_MainTex", new Vector2(0, moonOffset));
			Image.materialForRendering.SetTextureOffset("_OverlayAlpha", new Vector2(0, overlayOffset));
			Image.materialForRendering.SetTextureOffset("_Stars", new Vector2(0, starsOffset));
			Image.materialForRendering.SetTextureOffset("_StarFishTex", new Vector2(0, starFishOffset));
			
			//parallax should only move as it enters the view
			if (bottomOffset > 0)
            {
            	Image.materialForRendering.SetTextureOffset("_BottomBackgroundTex", new Vector2(0, bottomOffset));
            }
		}
	}
}
