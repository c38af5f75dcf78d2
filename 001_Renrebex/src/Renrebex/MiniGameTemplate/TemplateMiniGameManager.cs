/*
 * Mini game manager for the template. It exposes MiniGamesList as its game set and can report the
 * ordered games as a JSON array of localized names. It can also clear every listed game's stored
 * high score. Grid change events are ignored.
 */
using Renrebex.Logic;
using Renrebex.MiniGame;
using Renrebex.Util;
using SimpleJSON;
using System.Collections.Generic;

namespace Renrebex.MiniGameTemplate
{
    public class TemplateMiniGameManager : MiniGameManager
    {
        private const string Tag = "TemplateMiniGameManager";

        public override List<MiniGameData> MiniGames
        {
            get
            {
                return MiniGamesList.MiniGames;
            }
        }

        protected override void OnGridChange(object eventData)
        {
        }

        public override string MiniGameListJson {
            get {
                // Uses the base class's MiniGameOrderedList rather than MiniGames, so the JSON
                // follows that order.
                List<MiniGameData> miniGames = MiniGameOrderedList;
                JSONArray json = new JSONArray();

                for (int i=0; i<miniGames.Count; i++) {
                    MiniGameData miniGameData = miniGames[i];
                    JSONClass gameJson = new JSONClass();

                    // With only DiscSlide listed, the result is a one-element array whose object
                    // has a single name key holding the localized text for game.discslide.
                    string miniGameNameLocalized = Main.Instance.LocalizationManager.GetText(miniGameData.NameL10nKey);
                    gameJson["name"] = miniGameNameLocalized;

                    json.Add(gameJson);
                }
                return json.ToString();
            }
        }
        public static void ClearPrefs() {
            for (int i = 0; i < MiniGamesList.MiniGames.Count; i++) {
                // Removes each game's PrefHighScore key, for example DiscSlide.HighScore. This
                // works on the static list, so no instance is needed.
                UserPrefs.Remove(MiniGamesList.MiniGames[i].PrefHighScore);
            }
        }
    }
}
