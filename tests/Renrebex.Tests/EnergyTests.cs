/*
 * The rules of the energy that the jobs leave out: a spent cell takes over the filling progress
 * and a given one passes it on, as the menu's energy view shows, and a cell whose time is up fills
 * in the next frame. Spending on game over, the saved refill, time away, fill, drain and fast fill
 * are in the jobs' tests (Job01, Job40, Job43).
 */
using System;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using Renrebex.Util;
using UnityEngine.StandIn;
using Xunit;
using Assert = Xunit.Assert;

namespace Renrebex.Tests
{
    public class EnergyTests
    {
        private const int CellFillTime = 30 * 60;

        /// <summary>
        /// Saves that the filling cell started the given seconds ago, and has the energy take it up.
        /// </summary>
        private static void StartedFillingAgo(EnergyController energy, int seconds)
        {
            UserPrefs.SetInt(UserPrefsKeys.CellFillStartTimeKey, (int) DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds);
            energy.OnReset();
        }

        [Fact]
        public void Cells_PassTheFillingProgressAlong_AndFillWhenTheirTimeIsUp()
        {
            Main main = TestGame.Boot(MenuScene.Register);
            EnergyController energy = main.EnergyController;
            EnergyCellController[] cells = main.GameStateManager.MenuState.MenuUIController.GetComponentsInChildren<EnergyCellController>();
            int refilled = 0;
            energy.OnEnergyRefilled += () => refilled++;

            // Half a fill time after a cell was spent, it shows half; a cell spent then takes that
            // progress over, down to no energy.
            energy.TryRemoveCell();
            StartedFillingAgo(energy, CellFillTime / 2);
            EngineHost.RunFrame();
            Assert.InRange(cells[2].Progress, 0.49f, 0.51f);
            energy.TryRemoveCell();
            Assert.InRange(cells[1].Progress, 0.49f, 0.51f);
            Assert.Equal(0, cells[2].Progress);
            energy.TryRemoveCell();
            energy.TryRemoveCell();
            Assert.Equal(0, energy.NumOfFullCells);
            Assert.InRange(cells[0].Progress, 0.49f, 0.51f);

            // A given cell is full and passes the progress on to the right.
            energy.AddCell();
            Assert.True(cells[0].Full);
            Assert.InRange(cells[1].Progress, 0.49f, 0.51f);

            // Once the filling cell's time is up, the next frame fills it.
            energy.AddCell();
            StartedFillingAgo(energy, CellFillTime);
            EngineHost.RunFrame();
            Assert.True(energy.IsEnergyFull());
            Assert.Equal(1, refilled);
        }
    }
}
