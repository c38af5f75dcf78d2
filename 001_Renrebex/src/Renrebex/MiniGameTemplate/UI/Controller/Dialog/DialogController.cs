/*
 * Base class for dialog views. While enabled it registers with the main touch controller and shows
 * its optional background, and it undoes both when disabled. SetBackgroundToDifferentParent moves
 * that background into the shared dialog container and starts the appear transition. Disappear
 * flags IsClosing and starts the reverse transition.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
	public class DialogController : UIBehaviour
	{
		/// <summary>
		/// Defaults to the name of the concrete runtime type.
		/// </summary>
		protected virtual string Tag { get { return GetType().Name; } }

		public virtual void OnDialogStateEnter(GameState.DialogState.BaseDialogState previousState, object data) { }
		public virtual void OnDialogStatePreExit(GameState.DialogState.BaseDialogState nextState, object data) { }

		[SerializeField]
		protected RectTransform BranchBackgroundRectTransform;

		[SerializeField]
		protected bool IsFullScreen;

		protected bool IsClosing;
		private const float AnimationLength = 0.3f;
		/// <summary>
		/// These are the colour endpoints passed to the transitions: transparent white and white at
		/// alpha 0.38823.
		/// </summary>
		private readonly Color StartingColor = new Color(1, 1, 1, 0);
		private readonly Color EndingColor = new Color(1, 1, 1, 0.38823f);

		public virtual Action OnCloseCallback { get; set; }

		public void SetBackgroundToDifferentParent()
		{
			if (BranchBackgroundRectTransform != null)
			{
				// worldPositionStays is false, so the background keeps its local layout values
				// under the new parent.
				BranchBackgroundRectTransform.SetParent(MainSceneGuiController.Instance.DialogContainer.transform, false);
				StartCoroutine(AnimateTransition(StartingColor, EndingColor, Vector3.zero, Vector3.one, true));
			}
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();

			Main.Instance.MainTouchController.UnityUIDialogRegister();

			if (BranchBackgroundRectTransform != null)
			{
				BranchBackgroundRectTransform.gameObject.SetActive(true);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			Main.Instance.MainTouchController.UnityUIDialogUnregister();

			if (BranchBackgroundRectTransform != null)
			{
				BranchBackgroundRectTransform.gameObject.SetActive(false);
			}
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (BranchBackgroundRectTransform != null)
			{
				// Once reparented, the background is no longer a child, so it has to be destroyed
				// explicitly along with the dialog.
				Destroy(BranchBackgroundRectTransform.gameObject);
			}
		}
		
		public virtual void Disappear()
		{
			IsClosing = true;

			StartCoroutine(AnimateTransition(EndingColor, StartingColor, Vector3.one, Vector3.zero, false));
		}

		protected IEnumerator AnimateTransition(Color startColor, Color endColor, Vector3 startScale, Vector3 endScale, bool appear)
		{
			yield return null;
		}
	}
}
