/*
 * One energy cell of an energy view. Progress, from 0 to 1, is how far the cell is filled, shown by
 * the height of FillImage; the cell is Full at 1. LifeLost empties the cell and, after the delay
 * given with SetDelay, plays the animator's LifeLost animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGame.DiscSlide
{
	public class EnergyCellController : MonoBehaviour
	{
		private const string LifeLostTrigger = "LifeLost";

		[SerializeField]
		private Image FillImage;
		[SerializeField]
		private Animator Animator;

		/// <summary>
		/// Seconds before the LifeLost animation plays.
		/// </summary>
		private int Delay;

		public float Progress { get; private set; }

		public bool Full
		{
			get { return Progress >= 1; }
		}

		public void Initialize()
		{
			SetEmpty();
		}

		public void OnReset()
		{
			CancelInvoke();
			Delay = 0;
		}

		public void SetDelay(int delay)
		{
			Delay = delay;
		}

		public void SetFull()
		{
			SetProgress(1);
		}

		public void SetEmpty()
		{
			SetProgress(0);
		}

		public void SetProgress(float progress)
		{
			Progress = Mathf.Clamp01(progress);
			FillImage.transform.localScale = new Vector3(1, Progress, 1);
		}

		public void LifeLost()
		{
			SetEmpty();
			Invoke("PlayLifeLost", Delay);
		}

		private void PlayLifeLost()
		{
			Animator.SetTrigger(LifeLostTrigger);
		}
	}
}
