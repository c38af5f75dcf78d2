/*
 * The rules of the UI pieces: an action button fires its down action on an accepted press, its
 * click action on the click that follows and its cancel action when the pressed pointer leaves;
 * the level map's infinite scroll list shows its chunks in three cells that move on as the view
 * scrolls; and a graphic's fade scales its own alpha each time it runs.
 */
using System.Linq;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.LevelTree;
using Renrebex.UI;
using Renrebex.UI.Tween;
using StateManagement;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public class UiPiecesTests
    {
        [Fact]
        public void ActionButton_FiresDownClickAndCancel_OnlyForAnAcceptedPress()
        {
            MgtDialogStateManager dialogs = TestGame.Boot(MainScene.Build).DialogStateManager;
            int closes = 0;
            CallbackOnNoInternetConnectionDialogClose onClose = () => closes++;
            Assert.True(dialogs.OpenDialog(dialogs.NoInternetConnectionDialogState, onClose));
            // The dialog's button, whose click the dialog binds to Close; Cancel closes without the delegate.
            DialogActionButton button = Dialogs.Button("CloseButton");
            GameObject go = button.gameObject;

            // A button with a cancel action only takes no press.
            button.UnregisterAll();
            button.RegisterCancel(DialogAction.Cancel);
            EngineHost.RunFrame();
            EngineHost.PointerDown(go);
            EngineHost.PointerExit(go);
            Assert.NotNull(dialogs.CurrentState);

            // A press fires the down action (Confirm, which this dialog ignores); a cancel in the
            // same update is refused.
            button.RegisterDown(DialogAction.Confirm);
            EngineHost.RunFrame();
            EngineHost.PointerDown(go);
            Assert.True(StateManager.ActionTriggeredInUpdate);
            EngineHost.PointerExit(go);
            Assert.NotNull(dialogs.CurrentState);

            // A pressed pointer that leaves fires the cancel action.
            EngineHost.RunFrame();
            EngineHost.PointerDown(go);
            EngineHost.RunFrame();
            EngineHost.PointerExit(go);
            Assert.Null(dialogs.CurrentState);

            // A click-only button takes the press; after a leave its click fires nothing, after a
            // new press, in a later update, it fires the click action.
            EngineHost.RunFrame();
            Assert.True(dialogs.OpenDialog(dialogs.NoInternetConnectionDialogState, onClose));
            go = Dialogs.Button("CloseButton").gameObject;
            EngineHost.RunFrame();
            EngineHost.PointerDown(go);
            EngineHost.PointerExit(go);
            EngineHost.PointerClick(go);
            Assert.NotNull(dialogs.CurrentState);
            EngineHost.PointerDown(go);
            EngineHost.RunFrame();
            EngineHost.PointerClick(go);
            Assert.Null(dialogs.CurrentState);
            Assert.Equal(1, closes);
        }

        [Fact]
        public void ScrollList_ShowsTheMapsChunksInCellsThatMoveOnWithTheView()
        {
            Main main = TestGame.OpenMap(45);
            InfiniteScrollViewController list = TestGame.Get<InfiniteScrollViewController>(main.GameStateManager.LevelTreeState.UiController, "ScrollViewController");
            InfiniteScrollRect scrollRect = list.GetScrollRect();

            // Centred on level 45's chunk, the cells show the chunks around it, the highest on top.
            Assert.Equal(new[] { 51, 41, 31 }, Shown(scrollRect));
            Assert.Same(scrollRect.content.GetChild(1).GetComponent<AbstractCellController>(), list[4].CellControllerRef);
            Assert.Equal(0.5f, scrollRect.verticalNormalizedPosition, 3);

            // Near the top, the next chunk comes in at the top and the content moves down a cell.
            RectTransform spawned = null;
            scrollRect.OnNextSpawned += cell => spawned = cell;
            scrollRect.content.anchoredPosition = new Vector2(0, 400);
            EngineHost.RunFrame();
            Assert.Equal(new[] { 61, 51, 41 }, Shown(scrollRect));
            Assert.Equal(1400, scrollRect.content.anchoredPosition.y, 3);
            Assert.Same(scrollRect.content.GetChild(0), spawned);

            // At the end of the list nothing more comes in.
            Assert.True(scrollRect.BlockToNext);
            scrollRect.content.anchoredPosition = Vector2.zero;
            EngineHost.RunFrame();
            Assert.Equal(new[] { 61, 51, 41 }, Shown(scrollRect));

            // Near the bottom, the previous chunk comes in at the bottom.
            scrollRect.content.anchoredPosition = new Vector2(0, 1700);
            EngineHost.RunFrame();
            Assert.Equal(new[] { 51, 41, 31 }, Shown(scrollRect));
            Assert.Null(list[6].CellControllerRef);
        }

        [Fact]
        public void GraphicFade_ScalesTheGraphicsOwnAlpha_EachTimeItRuns()
        {
            EngineHost.Reset();
            UnityEngine.UI.RawImage image = new GameObject("Fade").AddComponent<UnityEngine.UI.RawImage>();
            image.material = new Material(Shader.Find("UI")) { color = new Color(1, 1, 1, 0.8f) };
            GraphicFadeTween fade = TestGame.Set(image.gameObject.AddComponent<GraphicFadeTween>(), "Image", image);

            fade.StartAnimation(BaseTween.Type.Out);
            fade.UpdateProgress(0.5f);
            Assert.Equal(0.4f, image.material.color.a, 3);
            fade.StartAnimation(BaseTween.Type.In);
            fade.UpdateProgress(1);
            Assert.Equal(0.8f, image.material.color.a, 3);
        }

        // The first level of the chunk each cell shows, from the top.
        private static int[] Shown(InfiniteScrollRect scrollRect)
        {
            return Enumerable.Range(0, scrollRect.content.childCount)
                .Select(i => scrollRect.content.GetChild(i).GetComponentInChildren<LevelButton>().Level).ToArray();
        }
    }
}
