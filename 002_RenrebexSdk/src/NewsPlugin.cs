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
}
