/*
 * Shows the energy cells of the shared EnergyController as a row of UI cells and keeps them
 * matched to its events. OnInitialize takes the controller from Main.Instance and then calls
 * OnReset, so OnReset needs Energy to be set first. OnReset creates any missing cells from the
 * prefab, lays them out, sets each one's state and subscribes the handlers again. Each handler
 * then changes single cells by index as energy is gained, spent or moved.
 */
using UnityEngine;
using Renrebex.MiniGameTemplate;

namespace Renrebex.MiniGame.DiscSlide
{
	public class EnergyUiController : MiniGameObject
	{
		[SerializeField]
		private EnergyCellController EnergyCellPrefab;
		[SerializeField]
		private float CellSpacing;
		[SerializeField]
		private float CellScale;

		[SerializeField]
		private EnergyCellController[] Cells;

		private bool LifeLost;
		private EnergyController Energy;
	

		protected override void OnInitialize()
		{
			Energy = Main.Instance.EnergyController;
			OnReset();
		}

		public override void OnReset()
		{
			// The flag is read once and then cleared on the controller, so the life-lost animation
			// shows only on the first reset after a life is lost.
			LifeLost = Energy.LifeLost;
			Energy.LifeLost = false;
			var totalSpacing = 2.0f * CellSpacing;
			// xOffset works out to -CellSpacing, so with CellSpacing 40 the cells sit at -40, 0,
			// 40 and so on.
			var xOffset = -totalSpacing * 0.5f;
			
			for (var i = 0; i < EnergyController.NumOfCells; ++i)	{
				// Cells must hold at least NumOfCells slots. Empty or destroyed slots are filled
				// with new prefab instances, and existing ones are reused.
				if (Cells[i])
				{
					Cells[i].OnReset();
				}
				else
				{				
					Cells[i] = Instantiate(EnergyCellPrefab);
					Cells[i].Initialize();

				}
				Cells[i].transform.SetParent(gameObject.transform);
				
				var rt = Cells[i].GetComponent<RectTransform>();
				rt.anchoredPosition = new Vector3(xOffset + (i * CellSpacing), 0.0f);


				rt.localScale = new Vector2(CellScale, CellScale);
				Cells[i].SetDelay(0);
				// For example, with 2 full cells and LifeLost set, cells 0 and 1 are full, cell 2
				// plays the life-lost state and the rest are empty.
				if (i < Energy.NumOfFullCells) {
					Cells[i].SetFull();
				}
				else if (i == Energy.NumOfFullCells && LifeLost) {					
					Cells[i].LifeLost();
				}
				else {
					Cells[i].SetEmpty();
				}
			}

			// Each reset subscribes again, so the handlers are removed first to be added once.
			Energy.OnCellProgressUpdated -= OnCellProgressUpdated;
			Energy.OnCellRefilled -= OnCellRefilled;
			Energy.OnCellRemoved -= OnCellRemoved;
			Energy.OnCopyCellProgressCurrentToLeft -= OnCopyCellProgressCurrentToLeft;
			Energy.OnCopyCellProgressCurrentToRight -= OnCopyCellProgressCurrentToRight;
			Energy.OnCellProgressUpdated += OnCellProgressUpdated;
			Energy.OnCellRefilled += OnCellRefilled;
			Energy.OnCellRemoved += OnCellRemoved;
			Energy.OnCopyCellProgressCurrentToLeft += OnCopyCellProgressCurrentToLeft;
			Energy.OnCopyCellProgressCurrentToRight += OnCopyCellProgressCurrentToRight;
		}


		public void OnCellProgressUpdated(int index, float value) {
			// Progress goes to the first cell after the full ones, the one being filled, found
			// from NumOfFullCells and not from the passed index.
			Cells[Energy.NumOfFullCells].SetProgress(value);
		}

		public void OnCellRefilled(int index)	{
			var cell = Cells[index];
			// Missing cells and cells that are already full are skipped, so SetFull is not
			// repeated.
			if (cell && !cell.Full)	{
				cell.SetFull();
			}
		}
		
		public void OnCellRemoved(int index) {
			Cells[index].SetEmpty();
		}

		public void OnCopyCellProgressCurrentToLeft(int index) {
			// Needs index to be at least 1, and the next method needs index + 1 to be within
			// Cells.
			Cells[index - 1].SetProgress(Cells[index].Progress);
		}
		public void OnCopyCellProgressCurrentToRight(int index) {
			Cells[index + 1].SetProgress(Cells[index].Progress);
		}
	
	}
}
