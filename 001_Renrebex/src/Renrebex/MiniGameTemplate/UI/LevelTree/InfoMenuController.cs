/*
 * Info menu on the level tree. Awake binds the four buttons to their level-tree info game actions.
 * The four link strings are set in the inspector and exposed through read-only properties.
 */
using UnityEngine.EventSystems;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
    using UnityEngine;

    public class InfoMenuController : UIBehaviour
    {
        [SerializeField] private GameActionButton EulaButton;
        [SerializeField] private GameActionButton PrivacyButton;
        [SerializeField] private GameActionButton RenrebexButton;
        [SerializeField] private GameActionButton OthersButton;
        
        /// <summary>
        /// Empty by default. Each property returns an empty string until a value is entered in the
        /// inspector.
        /// </summary>
        [SerializeField] private string EulaUrlString = string.Empty;
        [SerializeField] private string PrivacyUrlString = string.Empty;
        [SerializeField] private string RenrebexUrlString = string.Empty;
        [SerializeField] private string OthersUrlString = string.Empty;

        public string EulaUrl => EulaUrlString;
        public string PrivacyUrl => PrivacyUrlString;
        public string RenrebexUrl => RenrebexUrlString;
        public string OthersUrl => OthersUrlString;

        protected override void Awake()
        {
            base.Awake();
            
            EulaButton.RegisterClick(GameAction.LevelTreeInfoEula);
            PrivacyButton.RegisterClick(GameAction.LevelTreeInfoPrivacy);
            RenrebexButton.RegisterClick(GameAction.LevelTreeInfoRenrebex);
            OthersButton.RegisterClick(GameAction.LevelTreeInfoOthers);
        }
    }
}
