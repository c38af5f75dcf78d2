/*
 * Android news: asks the activity to show its news screen, and passes the image path of a
 * downloaded manual news item, reported by the activity, on to OnManualNewsReady.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public class AndroidNewsPlugin : MonoBehaviour, INewsPlugin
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
            AndroidPluginManager.Instance.ActivityCall("showNews");
        }
        #endregion
    }
}
