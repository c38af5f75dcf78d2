/*
 * Sits beside a UI Text and fills it with the localized text for a key, formatted with the given
 * values (for example "+{0} moves" with 3).
 */
using Renrebex.MiniGameTemplate;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.UI
{
  public class Localizer : MonoBehaviour
  {
    public void Localize(string key, params object[] args)
    {
      GetComponent<Text>().text = string.Format(Main.Instance.LocalizationManager.GetText(key), args);
    }
  }
}
