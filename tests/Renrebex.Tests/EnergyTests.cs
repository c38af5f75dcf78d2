/*
 * The rules of the energy: a game over spends a cell and a rewarded video gives one back, with the
 * filling progress moving to the cell beside; cells refill over wall-clock time, time away from the
 * app included, from what is saved under the energy keys; and the debug fill, drain and fast fill.
 */
using System;
using System.Reflection;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using Renrebex.Util;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Renrebex.Tests
{
    public class EnergyTests
    {
        private const int CellFillTime = 30 * 60;

        private static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Saves that the filling cell started the given seconds ago, and has the energy take it up.
        /// </summary>
        private static void StartedFillingAgo(EnergyController energy, int seconds)
        {
            UserPrefs.SetInt(UserPrefsKeys.CellFillStartTimeKey, Now() - seconds);
            energy.OnReset();
        }

        /// <summary>
        /// An energy view as the screens hold it, with its three cells made from the cell prefab.
        /// </summary>
        private static EnergyCellController[] CreateEnergyView()
        {
            GameObject prefab = new GameObject("EnergyCell");
            prefab.AddComponent<RectTransform>();
            EnergyCellController cellPrefab = prefab.AddComponent<EnergyCellController>();
            GameObject fill = new GameObject("Fill");
            fill.transform.SetParent(prefab.transform);
            SetField(cellPrefab, "FillImage", fill.AddComponent<Image>());
            SetField(cellPrefab, "Animator", prefab.AddComponent<Animator>());

            EnergyUiController view = new GameObject("Energy").AddComponent<EnergyUiController>();
            EnergyCellController[] cells = new EnergyCellController[3];
            SetField(view, "EnergyCellPrefab", cellPrefab);
            SetField(view, "Cells", cells);
            view.Initialize();
            return cells;
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void SpendingAndGivingCells_MovesTheFillingProgressAlong()
        {
            Main main = TestGame.Boot();
            EnergyController energy = main.EnergyController;
            EnergyCellController[] cells = CreateEnergyView();
            Assert.True(energy.IsEnergyFull());
            Assert.All(cells, cell => Assert.True(cell.Full));

            // Spending from full empties the last cell, starts the refill and marks the loss.
            energy.TryRemoveCell();
            Assert.Equal(2, energy.NumOfFullCells);
            Assert.True(energy.LifeLost);
            Assert.False(cells[2].Full);
            Assert.Equal(2, UserPrefs.GetInt(UserPrefsKeys.NumOfFullCellsKey, -1));
            Assert.InRange(energy.SecondsUntilEnergyFull(), CellFillTime - 1, CellFillTime);

            // Half a fill time later the filling cell shows half; a spent cell takes that progress over.
            StartedFillingAgo(energy, CellFillTime / 2);
            EngineHost.RunFrame();
            Assert.InRange(cells[2].Progress, 0.49f, 0.51f);
            energy.TryRemoveCell();
            Assert.InRange(cells[1].Progress, 0.49f, 0.51f);
            Assert.Equal(0, cells[2].Progress);

            // Spending stops at no energy.
            energy.TryRemoveCell();
            energy.TryRemoveCell();
            Assert.True(energy.IsOutOfEnergy());
            Assert.Equal(0, energy.NumOfFullCells);
            Assert.InRange(cells[0].Progress, 0.49f, 0.51f);

            // A given cell is full and passes the progress on to the right.
            energy.AddCell();
            Assert.Equal(1, energy.NumOfFullCells);
            Assert.True(cells[0].Full);
            Assert.InRange(cells[1].Progress, 0.49f, 0.51f);
        }

        [Fact]
        public void CellsRefillOverTime_TimeAwayIncluded()
        {
            Main main = TestGame.Boot();
            EnergyController energy = main.EnergyController;
            int energyRefilled = 0;
            energy.OnEnergyRefilled += () => energyRefilled++;

            // The app starts two and a half fill times after the energy ran out: two cells are full.
            UserPrefs.SetInt(UserPrefsKeys.NumOfFullCellsKey, 0);
            UserPrefs.SetInt(UserPrefsKeys.CellFillStartTimeKey, Now() - 2 * CellFillTime - CellFillTime / 2);
            energy.OnInitialize();
            Assert.Equal(2, energy.NumOfFullCells);
            Assert.InRange(energy.SecondsUntilEnergyFull(), CellFillTime / 2 - 1, CellFillTime / 2 + 1);
            Assert.Equal(2, UserPrefs.GetInt(UserPrefsKeys.NumOfFullCellsKey, -1));
            Assert.InRange(UserPrefs.GetInt(UserPrefsKeys.CellFillStartTimeKey, 0), Now() - CellFillTime / 2 - 1, Now() - CellFillTime / 2);

            // Once the last cell's time is up, the next frame fills it and the energy is full.
            StartedFillingAgo(energy, CellFillTime);
            EngineHost.RunFrame();
            Assert.True(energy.IsEnergyFull());
            Assert.Equal(1, energyRefilled);
            Assert.Equal(0, energy.SecondsUntilEnergyFull());
        }

        [Fact]
        public void FillDrainAndFastFill()
        {
            Main main = TestGame.Boot();
            EnergyController energy = main.EnergyController;
            int energyRefilled = 0;
            energy.OnEnergyRefilled += () => energyRefilled++;

            energy.EmptyAllCells();
            Assert.True(energy.IsOutOfEnergy());
            Assert.InRange(energy.SecondsUntilEnergyFull(), 3 * CellFillTime - 1, 3 * CellFillTime);

            // Fast fill makes a cell fill in ten seconds.
            energy.EnableFastFillTime(true);
            StartedFillingAgo(energy, 25);
            EngineHost.RunFrame();
            Assert.Equal(2, energy.NumOfFullCells);

            energy.FillAllCells();
            Assert.True(energy.IsEnergyFull());
            Assert.Equal(1, energyRefilled);
            Assert.Equal(3, UserPrefs.GetInt(UserPrefsKeys.NumOfFullCellsKey, -1));
        }
    }
}
