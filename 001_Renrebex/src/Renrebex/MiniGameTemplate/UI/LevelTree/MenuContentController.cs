/*
 * Shows the menu content panel for any MenuSelectionController.Content value other than None. The
 * info menu inside it is active only for Info.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Renrebex.UI;
using Renrebex.MiniGameTemplate.UI;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
	public class MenuContentController : UIBehaviour
	{
		[SerializeField]
		private InfoMenuController InfoMenuController;

		public InfoMenuController InfoMenu
		{
			get { return InfoMenuController; }
		}

		public void SetContent(MenuSelectionController.Content content)
		{
			gameObject.SetActive(content != MenuSelectionController.Content.None);

			InfoMenuController.gameObject.SetActive(content == MenuSelectionController.Content.Info);
		}
	}
}
