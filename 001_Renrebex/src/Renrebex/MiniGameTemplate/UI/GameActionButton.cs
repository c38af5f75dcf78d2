using System;
using UnityEngine;
using Renrebex.UI;
using Renrebex.MiniGameTemplate.UI;

namespace Renrebex.MiniGameTemplate.UI
{
	[AddComponentMenu("UI/Game Action Button", 50)]
	public class GameActionButton : AbstractActionButton
	{
		private const string Tag = "GameActionButton";

		GameAction DownGameAction = GameAction.None;
		GameAction CancelGameAction = GameAction.None;
		GameAction ClickGameAction = GameAction.None;

		public void RegisterDown(GameAction action)
		{
			DownGameAction = action;
		}

		public void RegisterDown(GameAction action, object data)
		{
			RegisterDown(action);
			UserActionData = data;
		}

		public void RegisterCancel(GameAction action)
		{
			CancelGameAction = action;
		}

		public void RegisterCancel(GameAction action, object data)
		{
			RegisterCancel(action);
			UserActionData = data;
		}

		public void RegisterClick(GameAction action)
		{
			ClickGameAction = action;
		}

		public void RegisterClick(GameAction action, object data)
		{
			RegisterClick(action);
			UserActionData = data;
		}

		public void UnregisterDown()
		{
			DownGameAction = GameAction.None;
		}

		public void UnregisterClick()
		{
			ClickGameAction = GameAction.None;
		}

		public void UnregisterCancel()
		{
			CancelGameAction = GameAction.None;
		}

		public void UnregisterAll()
		{
			UnregisterDown();
			UnregisterClick();
			UnregisterCancel();
			UserActionData = null;
		}

		protected override void OnStartErrorCheck()
		{
			if (!IsClickActionSet() && !IsDownActionSet() && !IsCancelActionSet())
			{
				throw new Exception("No game action set on button " + name + "' in game state '" + Main.Instance.GameStateManager.CurrentState + "'");
			}
		}

		protected override bool IsDownActionSet()
		{
			return DownGameAction != GameAction.None;
		}

		protected override bool IsCancelActionSet()
		{
			return CancelGameAction != GameAction.None;
		}

		protected override bool IsClickActionSet()
		{
			return ClickGameAction != GameAction.None;
		}

		protected override bool CanTriggerPointerDown()
		{
			if (!IsDownActionSet() && !IsClickActionSet())
			{
				return false;
			}

			if (!CanTouch())
			{
				return false;
			}

			if (Main.Instance.GameStateManager.CurrentState == null)
			{
#if UNITY_EDITOR
				Debug.Log("State Manager" + Main.Instance.GameStateManager.gameObject.name + " has no current state");
#endif
				return false;
			}

			return true;
		}

		protected override bool CanTriggerPointerCancel()
		{
			if (!IsCancelActionSet())
			{
				return false;
			}

			if (!CanTouch())
			{
				return false;
			}

			if (Main.Instance.GameStateManager.CurrentState == null)
			{
#if UNITY_EDITOR
				Debug.Log("State Manager" + Main.Instance.GameStateManager.gameObject.name + " has no current state");
#endif
				return false;
			}

			return true;
		}

		protected override bool CanTriggerPointerClick()
		{
			if (!IsClickActionSet())
			{
				return false;
			}

			if (!CanTouch())
			{
				return false;
			}

			if (Main.Instance.GameStateManager.CurrentState == null)
			{
#if UNITY_EDITOR
				Debug.Log("State Manager" + Main.Instance.GameStateManager.gameObject.name + " has no current state");
#endif
				return false;
			}

			return true;
		}

		protected override bool FireActionDown()
		{
			return Main.Instance.GameStateManager.FireAction(DownGameAction, UserActionData);
		}

		protected override bool FireActionCancel()
		{
			return Main.Instance.GameStateManager.FireAction(CancelGameAction, UserActionData);
		}

		protected override bool FireActionClick()
		{
			return Main.Instance.GameStateManager.FireAction(ClickGameAction, UserActionData);
		}
	}
}
