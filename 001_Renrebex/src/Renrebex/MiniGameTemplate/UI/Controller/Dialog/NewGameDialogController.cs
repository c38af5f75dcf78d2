/*
 * New-game dialog with two panels. StartNewGame and the confirm panel's No button fire Next.
 * Continue and the confirm panel's Yes button fire Close. ChangePanel flips between the new-game
 * panel and the confirm panel. SetCurrentLevel writes the level label, and Destroy clears the
 * state's reference to this controller.
 */
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;
using UnityEngine.UI;

namespace  Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class NewGameDialogController : DialogController
    {
        [SerializeField] private DialogActionButton StartNewGameButton;
        [SerializeField] private DialogActionButton ContinueButton;
        [SerializeField] private DialogActionButton NoConfirmButton;
        [SerializeField] private DialogActionButton YesConfirmButton;
        [SerializeField] private GameObject NewGamePanel;
        [SerializeField] private GameObject ConfirmPanel;
        [SerializeField] private Text CurrentLevel;
        
        /// <summary>
        /// Starts false. It records whether the confirm panel is showing after the last
        /// ChangePanel.
        /// </summary>
        private bool active;
        
        protected override void Awake()
        {
            base.Awake();
            Main.Instance.DialogStateManager.NewGameDialogState.NewGameDialogController = this;
            StartNewGameButton.RegisterClick(DialogAction.Next);
            ContinueButton.RegisterClick(DialogAction.Close);
            NoConfirmButton.RegisterClick(DialogAction.Next);
            YesConfirmButton.RegisterClick(DialogAction.Close);
        }

        protected override void Start()
        {
            base.Start();
        }

        public void Destroy()
        {
            Main.Instance.DialogStateManager.NewGameDialogState.NewGameDialogController = null;
        }

        public void ChangePanel()
        {
            // First call: the new-game panel is hidden, active becomes true and the confirm panel
            // is shown. The second call reverses this.
            NewGamePanel.SetActive(active);
            active = !active;
            ConfirmPanel.SetActive(active);
        }

        public void SetCurrentLevel(int currentLevel)
        {
            // Example: 7 gives "Level 7".
            CurrentLevel.text = "Level " + currentLevel;
        }
    }
}
