/*
 * Base of the mini-game's scene components. The game drives them itself rather than through the
 * engine's messages: Initialize, CustomUpdate and CustomFixedUpdate run the OnInitialize, OnUpdate
 * and OnFixedUpdate hooks. SetPaused records the pause and calls OnPause or OnResume only when the
 * value changes, so a second pause keeps what the first one saved. OnReset returns the object to
 * its start state.
 */
using UnityEngine;

namespace Renrebex.MiniGame
{
    public abstract class MiniGameObject : MonoBehaviour
    {
        protected bool Paused { get; private set; }

        // Tag to be used with logs
        public virtual string Tag
        {
            get { return GetType().Name; }
        }

        protected virtual void Awake()
        {
        }

        public void Initialize()
        {
            OnInitialize();
        }

        public void CustomUpdate()
        {
            OnUpdate();
        }

        public void CustomFixedUpdate()
        {
            OnFixedUpdate();
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnFixedUpdate()
        {
        }

        public virtual void OnReset()
        {
        }

        public virtual void SetPaused(bool paused)
        {
            if (Paused == paused)
            {
                return;
            }

            Paused = paused;

            if (paused)
            {
                OnPause();
            }
            else
            {
                OnResume();
            }
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnResume()
        {
        }
    }
}
