/*
 * Abstract base for a mini game's GUI. The controller assigns ScoreData and then calls Init,
 * PositionTopBar and Restart in that order. Unity's Start also positions the top bar. Restart()
 * forwards to the virtual Restart(false), which subclasses override.
 */
using Renrebex.MiniGame;
using Renrebex.MiniGameTemplate.GUI;
using Renrebex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate
{
    public abstract class MinigameGUI : AbstractGuiController
    {
        protected Vector3 pressOffset = new Vector3(0.001f, 0.001f, 0);

        public MiniGameScoreData ScoreData { get; set; }

        public GameState.MiniGameState MiniGameState
        {
            get
            {
                // The cast throws InvalidCastException if the current state is not a
                // MiniGameState, so read this only while a mini game is running.
                return (GameState.MiniGameState)GameState.MgtGameStateManager.Instance.CurrentState;
            }
        }

        public void Init()
        {
        }

        protected virtual void Start()
        {
            PositionTopBar();
        }

        public void Restart()
        {
            Restart(false);
        }
        protected virtual void Restart(bool start)
        {

        } 

        public virtual void PositionTopBar()
        {
        }

        public virtual void OnTopBarUpdate()
        {
        }

    }
}
