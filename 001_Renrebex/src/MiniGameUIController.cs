/*
 * Mini-game screen controller whose Close fires GameAction.Close on the main game state manager.
 */
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using UnityEngine.EventSystems;

public class MiniGameUIController : UIBehaviour
{
    public void Close()
    {
        Main.Instance.GameStateManager.FireAction(GameAction.Close);
    }
}
