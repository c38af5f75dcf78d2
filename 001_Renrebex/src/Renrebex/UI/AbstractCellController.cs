/*
 * Base of the cells of an InfiniteScrollViewController. UpdateCell shows the given data in the
 * cell; a subclass draws it and calls the base, which remembers the data so that the view can
 * despawn it when the cell is given other data.
 */
using UnityEngine;

namespace Renrebex.UI {
	public abstract class AbstractCellController : MonoBehaviour {

		/// <summary>
		/// The data the cell shows, or null before the first UpdateCell.
		/// </summary>
		public AbstractCellData CellData { get; private set; }

		public virtual void UpdateCell(AbstractCellData data) {
			CellData = data;
		}
	}
}
