/*
 * Shows a list of cell data, of any length, in a few cells of an InfiniteScrollRect. The cells,
 * copies of CellPrefab, show NumberOfCells consecutive data from CurrentIndex up, the lowest in
 * the bottom cell and the highest in the top one. When the scroll rect spawns the next or previous data, every cell moves on by
 * one: the old data is despawned from its cell and the new data spawned into it. CenterOnCell
 * shows the cells around the given data and scrolls that data's cell to the middle of the view.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renrebex.UI {
	public class InfiniteScrollViewController : MonoBehaviour {

		[SerializeField]
		private InfiniteScrollRect ScrollRect;
		[SerializeField]
		private AbstractCellController CellPrefab;
		[SerializeField]
		private int NumberOfCells = 3;

		private List<AbstractCellData> Data = new List<AbstractCellData>();
		private List<AbstractCellController> Cells = new List<AbstractCellController>();

		/// <summary>
		/// The index of the data in the bottom cell.
		/// </summary>
		public int CurrentIndex { get; private set; }

		public AbstractCellData this[int index] {
			get { return Data[index]; }
		}

		#region Unity methods
		private void Awake() {
			ScrollRect.OnNextSpawned += OnNextSpawned;
			ScrollRect.OnPreviousSpawned += OnPreviousSpawned;
		}
		#endregion

		public void Add(AbstractCellData data) {
			Data.Add(data);
		}

		public RectTransform GetContent() {
			return ScrollRect.content;
		}

		public InfiniteScrollRect GetScrollRect() {
			return ScrollRect;
		}

		public RectTransform GetScrollViewRectTransform() {
			return ScrollRect.GetComponent<RectTransform>();
		}

		public void RefreshView() {
			Show(CurrentIndex);
		}

		public void CenterOnCell(int index) {
			Show(index - (NumberOfCells - 1) / 2);

			// Cells count from the top of the content, where the highest index is.
			int cellFromTop = CurrentIndex + Cells.Count - 1 - index;
			float cellHeight = CellPrefab.GetComponent<RectTransform>().rect.height;
			RectTransform view = ScrollRect.viewport != null ? ScrollRect.viewport : GetScrollViewRectTransform();
			RectTransform content = GetContent();
			content.anchoredPosition = new Vector2(content.anchoredPosition.x, (cellFromTop + 0.5f) * cellHeight - view.rect.height * 0.5f);
		}

		/// <summary>
		/// Makes the cells that are missing and shows the data from firstIndex on, kept within the list.
		/// </summary>
		private void Show(int firstIndex) {
			while (Cells.Count < Mathf.Min(NumberOfCells, Data.Count)) {
				AbstractCellController cell = Instantiate(CellPrefab);
				cell.transform.SetParent(GetContent(), false);
				Cells.Add(cell);
			}

			CurrentIndex = Mathf.Max(0, Mathf.Min(firstIndex, Data.Count - Cells.Count));

			foreach (AbstractCellController cell in Cells) {
				if (cell.CellData != null) {
					cell.CellData.Despawn();
				}
			}

			for (int i = 0; i < Cells.Count; i++) {
				Data[CurrentIndex + Cells.Count - 1 - i].Spawn(Cells[i]);
			}

			ScrollRect.BlockToNext = CurrentIndex + Cells.Count >= Data.Count;
			ScrollRect.BlockToPrevious = CurrentIndex == 0;
		}

		private void OnNextSpawned(RectTransform cell) {
			Show(CurrentIndex + 1);
		}

		private void OnPreviousSpawned(RectTransform cell) {
			Show(CurrentIndex - 1);
		}
	}
}
