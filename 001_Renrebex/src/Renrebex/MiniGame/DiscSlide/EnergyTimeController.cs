/*
 * Shows, as minutes and seconds, how long the energy takes to fill up again.
 */
using Renrebex.MiniGameTemplate;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGame.DiscSlide
{
	public class EnergyTimeController : MonoBehaviour
	{
		[SerializeField]
		private Text TimeText;

		private void Update()
		{
			UpdateTime();
		}

		public void UpdateTime()
		{
			long seconds = Main.Instance.EnergyController.SecondsUntilEnergyFull();
			TimeText.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
		}
	}
}
