/*
 * News contract: callers ask for news with Show, and _OnManualNewsReady takes an image path, which
 * the abstract MonoBehaviour re-raises as a typed event.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public delegate void OnManualNewsReady(string imagePath);

    public interface INewsPlugin
    {
        event OnManualNewsReady OnManualNewsReady;

        void _OnManualNewsReady(string imagePath);

        void Show();
    }

    public abstract class NewsPlugin : MonoBehaviour, INewsPlugin
    {
        #region callback events
        public event OnManualNewsReady OnManualNewsReady;

        public void _OnManualNewsReady(string imagePath)
        {
            // With no subscriber the callback is dropped; otherwise the path is forwarded
            // unchanged, null included.
            if (OnManualNewsReady != null) {
                OnManualNewsReady(imagePath);
            }
        }
        #endregion

        #region interface
        public abstract void Show();
        #endregion
    }
}
