/*
 * Base of the data that an InfiniteScrollViewController shows in its cells. The view spawns the
 * data into a cell controller, which the cell then shows, and despawns it when the cell moves on
 * to other data; OnDespawn tells listeners that the data has left its cell. A subclass that
 * changes its values calls UpdateCellController to refresh the cell it is shown in, if any.
 */
using System;

namespace Renrebex.UI {
	public abstract class AbstractCellData {

		public Action<AbstractCellData> OnDespawn;

		/// <summary>
		/// The cell that shows this data, or null while the data is not shown.
		/// </summary>
		public AbstractCellController CellControllerRef { get; private set; }

		public void Spawn(AbstractCellController cellController) {
			CellControllerRef = cellController;
			cellController.UpdateCell(this);
		}

		public void Despawn() {
			if (OnDespawn != null) {
				OnDespawn(this);
			}
			CellControllerRef = null;
		}

		protected void UpdateCellController() {
			if (CellControllerRef != null) {
				CellControllerRef.UpdateCell(this);
			}
		}
	}
}
