/*
 * Decides when to request the app-rating prompt. The stored threshold starts at the first entry of
 * levels; once the stored user level reaches it, the prompt is requested and the threshold moves
 * to the next entry.
 */
using System;
using Renrebex.MiniGameTemplate;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide 
{
    public class RateAppHelper
    {
        private LevelsController LevelsController;
        private int[] levels = {10, 30, 50, 100};

        public void ShowRateThisAppIfPossible()
        {
            if (CanShowRatePopup())
            {
                MiniGameTemplate.Main.Instance.O7VesselInterface.Application.ShowRateThisAppIfPossible();
            }
        }

        /// <summary>
        /// Example: stored 10 and user level 12 shows the prompt and stores 30; a later level of 25
        /// shows nothing. A stored value not in levels makes IndexOf return -1, so the threshold
        /// resets to 10.
        /// </summary>
        private bool CanShowRatePopup()
        {
            if (!PlayerPrefs.HasKey("discslide.rateAppLevel"))
                PlayerPrefs.SetInt("discslide.rateAppLevel", levels[0]);
            
            var rateAppLevel = PlayerPrefs.GetInt("discslide.rateAppLevel");
            var minGameLevel = MiniGameTemplate.Main.Instance.LevelsManager.LevelsController.GetStoredUserLevel();

            if (rateAppLevel <= minGameLevel)
            {
                int i = Array.IndexOf(levels, rateAppLevel);
                i++;
                if (i < levels.Length)
                {
                    int nextLevel = levels[i];
                    PlayerPrefs.SetInt("discslide.rateAppLevel", nextLevel);
                }
                else
                {
                    // The last threshold moves the next one out of reach, so it shows once too.
                    PlayerPrefs.SetInt("discslide.rateAppLevel", int.MaxValue);
                }

                return true;
            }

            return false;
        }
    }
}
