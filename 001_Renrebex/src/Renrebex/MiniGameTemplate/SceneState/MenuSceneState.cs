/*
 * Scene state for the menu: it turns the OpenMinigames scene action into the main game state's
 * OpenGameWall action and leaves every other action to the common base state.
 */
using Renrebex.MiniGameTemplate.GameState;

namespace Renrebex.MiniGameTemplate.SceneState
{
	public class MenuSceneState : CommonSceneState
	{
		public MenuSceneState(SceneStateManager sceneStateManager) : base(sceneStateManager) { }

		public override void OnAction(SceneAction sceneAction, object data)
		{
			switch (sceneAction)
			{
				case SceneAction.OpenMinigames:
					{
                        Main.Instance.GameStateManager.FireAction(GameAction.OpenGameWall);
						break;
					}
				default:
					{
						base.OnAction(sceneAction, data);
						break;
					}
			}
		}
	}
}
