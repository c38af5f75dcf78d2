/*
 * Opens and closes the level tree menu through an animator bool and tracks which content is
 * selected. Select toggles the touch-blocking button and the info highlight, while
 * MenuContentController shows the matching panel. On closing, the panel stays active until
 * OnCloseAnimationEnded clears it. Awake wires the buttons to game actions and registers with
 * LevelTreeState, and OnDestroy undoes the registration.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Renrebex.UI;
using Renrebex.Util;
using Renrebex.MiniGameTemplate.UI;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
	public class MenuSelectionController : UIBehaviour
	{
		public enum Content
		{
			None,
			Info
		}

		[SerializeField]
		private Animator ContentAnimator;
		[SerializeField]
		private GameActionButton BlockTouchButton;
		[SerializeField]
		private GameActionButton InfoButton;
		[SerializeField]
		private GameObject InfoButtonSelection;
		[SerializeField]
		private MenuContentController MenuContentController;

		private int OpenId;

		public bool MenuOpen
		{
			get { return ContentAnimator.GetBool(OpenId); }
		}

		public MenuContentController MenuContent
		{
			get { return MenuContentController; }
		}

		public Content CurrentContent
		{
			get;
			private set;
		}

		public void OpenMenu(Content content)
		{
			ContentAnimator.SetBool(OpenId, true);

			Select(content);
			MenuContentController.SetContent(content);
		}

		public void SetOpenedMenu(Content content)
		{
			ContentAnimator.SetBool(OpenId, true);
			// Differs from OpenMenu only by also setting the ForceOpened animator trigger.
			ContentAnimator.SetTrigger("ForceOpened");
			Select(content);
			MenuContentController.SetContent(content);
		}

		public void CloseMenu()
		{
			Select(Content.None);
			ContentAnimator.SetBool(OpenId, false);
		}

		public void OnCloseAnimationEnded()
		{
			MenuContentController.SetContent(Content.None);
		}

		private void Select(Content content)
		{
			BlockTouchButton.gameObject.SetActive(content != Content.None);

			InfoButtonSelection.SetActive(content == Content.Info);

			CurrentContent = content;
		}

		protected override void Awake()
		{
			base.Awake();

			// Hashed once, so MenuOpen and the open and close calls avoid string lookups.
			OpenId = Animator.StringToHash("Open");

			// A press on the blocking overlay, which is active while any content is selected,
			// fires Close.
			BlockTouchButton.RegisterDown(GameAction.Close);

			InfoButton.RegisterClick(GameAction.LevelTreeInfo);

			Main.Instance.GameStateManager.LevelTreeState.MenuUiController = this;

			Select(Content.None);
			MenuContentController.SetContent(Content.None);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			Main.Instance.GameStateManager.LevelTreeState.MenuUiController = null;
		}
	}
}
