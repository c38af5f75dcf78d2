/*
 * Banner that shows a reward's name and amount and closes through the dialog state manager rather
 * than the game state manager.
 */
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RewardData
{
    public int Amount;
    public string Name;

    public RewardData(int amount, string name)
    {
        Amount = amount;
        Name = name;
    }
}


public class NotificationBannerUIController : UIBehaviour
{
    [SerializeField]
    private Text Text;

    public void RewardData(RewardData data)
    {
        // Name "Balance: " and Amount 1000 give "Balance:  1000", with two spaces.
        Text.text = string.Format("{0} {1}", data.Name, data.Amount);
    }

    public void Close()
    {
        Main.Instance.DialogStateManager.FireAction(DialogAction.Close);
    }
}
