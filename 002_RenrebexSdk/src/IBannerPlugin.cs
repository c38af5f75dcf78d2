/*
 * Contract for a banner that callers can only show or hide.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public interface IBannerPlugin
    {
        void Show();
        void Hide();
    }
}
