/*
 * Shows one of six special-level icons in a given state, alongside a frame icon that mirrors the
 * same state. SetIcon hides the previously shown icon before activating the new one, so only one
 * is active at a time. SetState updates the active icon and the frame without changing which icon
 * is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Renrebex.MiniGame.DiscSlide;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
	public class SpecialIconController : UIBehaviour
	{
		public virtual string Tag { get { return GetType().Name; } }

		[SerializeField]
		private IconStateController FrameIcon;
		[SerializeField]
		private IconStateController MariachiIcon;
		[SerializeField]
		private IconStateController SplitterIcon;
		[SerializeField]
		private IconStateController OilIcon;
		[SerializeField]
		private IconStateController RocketIcon;
		[SerializeField]
		private IconStateController IceIcon;
		[SerializeField]
		private IconStateController LabyrinthIcon;

		/// <summary>
		/// Null until the first SetIcon call. SetState skips it while it is null but still updates
		/// the frame.
		/// </summary>
		private IconStateController CurrentIcon;

		protected override void Awake()
		{
			base.Awake();
		}

		public void SetIcon(LevelIcon icon, IconStateController.IconState state)
		{
			if (CurrentIcon != null)
			{
				CurrentIcon.gameObject.SetActive(false);
			}
			switch(icon)
			{
				case LevelIcon.Mariachi:
					CurrentIcon = MariachiIcon;
					break;
				case LevelIcon.Splitter:
					CurrentIcon = SplitterIcon;
					break;
				case LevelIcon.Oil:
					CurrentIcon = OilIcon;
					break;
				case LevelIcon.Rocket:
					CurrentIcon = RocketIcon;
					break;
				case LevelIcon.Ice:
					CurrentIcon = IceIcon;
					break;
				case LevelIcon.Labyrinth:
					CurrentIcon = LabyrinthIcon;
					break;
			}
			CurrentIcon.gameObject.SetActive(true);
			CurrentIcon.SetState(state);
			FrameIcon.SetState(state);
		}

		public void SetState(IconStateController.IconState state)
		{
			if (CurrentIcon != null)
			{
				CurrentIcon.SetState(state);
			}
			FrameIcon.SetState(state);
		}
	}
}
