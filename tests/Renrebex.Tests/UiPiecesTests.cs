/*
 * The rules of the UI pieces: an action button fires its down action on an accepted press, its
 * click action on the click that follows and its cancel action when the pressed pointer leaves;
 * and the infinite scroll list shows its data in a few cells that move on as the view scrolls.
 */
using System.Collections.Generic;
using System.Reflection;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public class UiPiecesTests
    {
        /// <summary>
        /// A dialog without a dialog object that records the actions it gets.
        /// </summary>
        private class ProbeDialogState : BaseDialogState
        {
            public List<DialogAction> Actions = new List<DialogAction>();
            public object Data;

            public ProbeDialogState(MgtDialogStateManager stateManager) : base(stateManager)
            {
            }

            public override void OnAction(DialogAction dialogAction, object data)
            {
                Actions.Add(dialogAction);
                Data = data;
            }
        }

        private class ProbeCellData : AbstractCellData
        {
            public int Value;
            public int Despawns;

            public ProbeCellData(int value)
            {
                Value = value;
                OnDespawn += data => Despawns++;
            }

            public void SetValue(int value)
            {
                Value = value;
                UpdateCellController();
            }
        }

        private class ProbeCellController : AbstractCellController
        {
            public int Shown = -1;

            public override void UpdateCell(AbstractCellData data)
            {
                base.UpdateCell(data);
                Shown = (data as ProbeCellData).Value;
            }
        }

        [Fact]
        public void ActionButton_FiresDownClickAndCancel_OnlyForAnAcceptedPress()
        {
            Main main = TestGame.Boot();
            ProbeDialogState dialog = new ProbeDialogState(main.DialogStateManager);
            Assert.True(main.DialogStateManager.OpenDialog(dialog));
            GameObject go = new GameObject("Button");
            DialogActionButton button = go.AddComponent<DialogActionButton>();
            button.RegisterDown(DialogAction.Confirm);
            button.RegisterCancel(DialogAction.Cancel);
            button.RegisterClick(DialogAction.Close, "data");

            // A press and its click, in separate updates, fire the down and then the click action.
            EngineHost.PointerDown(go);
            EngineHost.RunFrame();
            EngineHost.PointerUp(go);
            EngineHost.PointerClick(go);
            Assert.Equal(new[] { DialogAction.Confirm, DialogAction.Close }, dialog.Actions);
            Assert.Equal("data", dialog.Data);

            // A press that leaves the button is cancelled; nothing follows without a new press.
            EngineHost.RunFrame();
            EngineHost.PointerDown(go);
            EngineHost.RunFrame();
            EngineHost.PointerExit(go);
            EngineHost.RunFrame();
            EngineHost.PointerClick(go);
            EngineHost.PointerExit(go);
            Assert.Equal(new[] { DialogAction.Confirm, DialogAction.Close, DialogAction.Confirm, DialogAction.Cancel }, dialog.Actions);

            // A second action in the same update is refused.
            dialog.Actions.Clear();
            EngineHost.RunFrame();
            EngineHost.Click(go);
            Assert.Equal(new[] { DialogAction.Confirm }, dialog.Actions);

            // A click-only button takes the press, so its click fires; a cancel-only one takes none.
            dialog.Actions.Clear();
            button.UnregisterAll();
            button.RegisterClick(DialogAction.Close);
            EngineHost.RunFrame();
            EngineHost.Click(go);
            button.UnregisterAll();
            button.RegisterCancel(DialogAction.Cancel);
            EngineHost.RunFrame();
            EngineHost.PointerDown(go);
            EngineHost.PointerExit(go);
            Assert.Equal(new[] { DialogAction.Close }, dialog.Actions);
            Assert.Null(dialog.Data);
        }

        [Fact]
        public void ScrollList_ShowsItsDataInCellsThatMoveOnWithTheView()
        {
            EngineHost.Reset();
            InfiniteScrollRect scrollRect = new GameObject("ScrollView").AddComponent<InfiniteScrollRect>();
            scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            scrollRect.content = new GameObject("Content").AddComponent<RectTransform>();
            scrollRect.content.SetParent(scrollRect.transform, false);
            scrollRect.content.sizeDelta = new Vector2(100, 300);
            ProbeCellController cellPrefab = new GameObject("Cell").AddComponent<ProbeCellController>();
            cellPrefab.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);

            GameObject go = new GameObject("ScrollViewController");
            go.SetActive(false);
            InfiniteScrollViewController list = go.AddComponent<InfiniteScrollViewController>();
            SetField(list, "ScrollRect", scrollRect);
            SetField(list, "CellPrefab", cellPrefab);
            go.SetActive(true);

            List<ProbeCellData> data = new List<ProbeCellData>();
            for (int i = 0; i < 10; i++)
            {
                data.Add(new ProbeCellData(i));
                list.Add(data[i]);
            }
            list.RefreshView();
            Assert.Same(data[4], list[4]);
            Assert.Equal(new[] { 2, 1, 0 }, Shown(scrollRect));
            Assert.Same(scrollRect.content.GetChild(2).GetComponent<ProbeCellController>(), data[0].CellControllerRef);
            Assert.True(scrollRect.BlockToPrevious);

            // Centring shows the data around the cell and puts its cell in the middle of the view.
            list.CenterOnCell(5);
            Assert.Equal(4, list.CurrentIndex);
            Assert.Equal(new[] { 6, 5, 4 }, Shown(scrollRect));
            Assert.Null(data[0].CellControllerRef);
            Assert.Equal(1, data[0].Despawns);
            Assert.Equal(0.5f, scrollRect.verticalNormalizedPosition, 3);

            // Near the top, the next data comes in at the top and the content moves down a cell.
            RectTransform spawned = null;
            scrollRect.OnNextSpawned += cell => spawned = cell;
            scrollRect.content.anchoredPosition = new Vector2(0, 40);
            EngineHost.RunFrame();
            Assert.Equal(new[] { 7, 6, 5 }, Shown(scrollRect));
            Assert.Equal(140, scrollRect.content.anchoredPosition.y, 3);
            Assert.Same(scrollRect.content.GetChild(0), spawned);

            // Near the bottom, the previous data comes in at the bottom.
            scrollRect.content.anchoredPosition = new Vector2(0, 170);
            EngineHost.RunFrame();
            Assert.Equal(new[] { 6, 5, 4 }, Shown(scrollRect));

            // At the end of the list nothing more is spawned; changed data refreshes its cell.
            list.CenterOnCell(9);
            Assert.True(scrollRect.BlockToNext);
            scrollRect.content.anchoredPosition = Vector2.zero;
            EngineHost.RunFrame();
            Assert.Equal(7, list.CurrentIndex);
            data[9].SetValue(90);
            Assert.Equal(new[] { 90, 8, 7 }, Shown(scrollRect));
        }

        private static int[] Shown(InfiniteScrollRect scrollRect)
        {
            int[] shown = new int[scrollRect.content.childCount];
            for (int i = 0; i < shown.Length; i++)
            {
                shown[i] = scrollRect.content.GetChild(i).GetComponent<ProbeCellController>().Shown;
            }
            return shown;
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
