/*
 * Countdown dialog offered after losing. Close fires Close and the free button fires WatchVideo.
 * StartProgress drains the progress bar from 1 toward 0. When the bar runs out, or when
 * OverProgress is called directly, the dialog fires Cancel and ends the game.
 */
using System.Collections;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using Renrebex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class LoseDialogController : DialogController
    {
        [SerializeField] private DialogActionButton CloseButton;
        [SerializeField] private DialogActionButton FreeButton;
        [SerializeField] private MgtProgressBarController ProgressBar;

        private bool _gameOver;
        
        protected override void Awake()
        {
            base.Awake();
            Main.Instance.DialogStateManager.LoseDialogState.LoseDialogController = this;
            CloseButton.RegisterClick(DialogAction.Close);
            FreeButton.RegisterClick(DialogAction.WatchVideo);
        }

        protected override void Start()
        {
            base.Start();
        }

        public void StartProgress()
        {
            StartCoroutine(Progress());
        }

        public void OverProgress()
        {
            if (!_gameOver)
            {
                // Sets the guard to true, so a second call, for example from the coroutine after a
                // manual call, does nothing.
                _gameOver = !_gameOver;
                Main.Instance.DialogStateManager.FireAction(DialogAction.Cancel);
                GameController.Instance.GameOver();
            }
        }
        
        private IEnumerator Progress()
        {
            // About 100 steps of 0.01, each followed by a 0.02 s wait, so the countdown takes
            // roughly two seconds or more.
            for (var value = 1f; value >= 0f; value -= 0.01f)
            {
                ProgressBar.Value = value;
                yield return new WaitForSeconds(0.02f);
            }
            
            OverProgress();
        }
    }
}
