/*
 * Editor news: the editor has no news screen, so Show does nothing; a manual news image path
 * handed to _OnManualNewsReady is passed on to OnManualNewsReady.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public class EditorNewsPlugin : MonoBehaviour, INewsPlugin
    {
        #region callback events
        public event OnManualNewsReady OnManualNewsReady;

        public void _OnManualNewsReady(string imagePath)
        {
            if (OnManualNewsReady != null) {
                OnManualNewsReady(imagePath);
            }
        }
        #endregion

        #region interface
        public void Show()
        {
        }
        #endregion
    }
}
