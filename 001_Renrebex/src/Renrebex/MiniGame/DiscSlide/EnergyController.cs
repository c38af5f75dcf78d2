/*
 * Keeps the player's energy: NumOfCells cells, of which NumOfFullCells are full. A game over spends
 * one cell (TryRemoveCell) and a rewarded video gives one back (AddCell). While energy is not full,
 * the next cell fills over CellFillTime seconds of wall-clock time, counted from the time kept
 * under CellFillStartTimeKey, so time away from the app counts; each filled cell starts the next
 * one. The cell count is kept under NumOfFullCellsKey. The events tell the energy views which cell
 * was refilled or removed, how far the filling cell is, and when the filling progress moves to the
 * cell beside it.
 */
using System;
using Renrebex.MiniGameTemplate;
using Renrebex.Util;

namespace Renrebex.MiniGame.DiscSlide
{
	public class EnergyController
	{
		private const string Tag = "EnergyController";

		public const int NumOfCells = 3;

		/// <summary>
		/// Seconds one cell takes to fill, and the same with the debug fast fill on.
		/// </summary>
		private const int CellFillTime = 30 * 60;
		private const int FastCellFillTime = 10;

		public Action<int> OnCellRefilled;
		public Action<int> OnCellRemoved;
		public Action<int, float> OnCellProgressUpdated;
		public Action<int> OnCopyCellProgressCurrentToLeft;
		public Action<int> OnCopyCellProgressCurrentToRight;
		public Action OnEnergyRefilled;

		public int NumOfFullCells { get; private set; }

		/// <summary>
		/// Set when a cell is spent; the next energy view shows the loss and clears it.
		/// </summary>
		public bool LifeLost { get; set; }

		/// <summary>
		/// Unix time, in seconds, at which the filling cell started to fill.
		/// </summary>
		private long CellFillStartTime;

		private bool FastFillTime;

		private int FillTime
		{
			get { return FastFillTime ? FastCellFillTime : CellFillTime; }
		}

		public void OnInitialize()
		{
			Load();
			Refill();
		}

		/// <summary>
		/// Takes up the saved energy again when a level starts.
		/// </summary>
		public void OnReset()
		{
			Load();
		}

		public void OnUpdate(float deltaTime)
		{
			Refill();
		}

		public bool IsOutOfEnergy()
		{
			return NumOfFullCells == 0;
		}

		public bool IsEnergyFull()
		{
			return NumOfFullCells == NumOfCells;
		}

		public long SecondsUntilEnergyFull()
		{
			if (IsEnergyFull())
			{
				return 0;
			}
			return (long)Math.Ceiling((NumOfCells - NumOfFullCells) * FillTime - (Now() - CellFillStartTime));
		}

		public void TryRemoveCell()
		{
			if (IsOutOfEnergy())
			{
				return;
			}

			// The cell that is filling, NumOfCells when none is.
			int fillingCell = NumOfFullCells;
			if (IsEnergyFull())
			{
				CellFillStartTime = (long)Now();
			}

			NumOfFullCells--;
			LifeLost = true;
			Save();

			if (fillingCell < NumOfCells)
			{
				// The filling goes on in the cell to the left of the one that was filling.
				OnCopyCellProgressCurrentToLeft?.Invoke(fillingCell);
				OnCellRemoved?.Invoke(fillingCell);
			}
			else
			{
				OnCellRemoved?.Invoke(NumOfFullCells);
			}
		}

		public void AddCell()
		{
			if (IsEnergyFull())
			{
				return;
			}

			int fillingCell = NumOfFullCells;
			NumOfFullCells++;
			Save();

			if (!IsEnergyFull())
			{
				// The filling goes on in the cell to the right of the one that is now full.
				OnCopyCellProgressCurrentToRight?.Invoke(fillingCell);
			}
			OnCellRefilled?.Invoke(fillingCell);

			if (IsEnergyFull())
			{
				OnEnergyRefilled?.Invoke();
			}
		}

		public void FillAllCells()
		{
			if (IsEnergyFull())
			{
				return;
			}

			int firstEmptyCell = NumOfFullCells;
			NumOfFullCells = NumOfCells;
			Save();

			for (int i = firstEmptyCell; i < NumOfCells; i++)
			{
				OnCellRefilled?.Invoke(i);
			}

			OnEnergyRefilled?.Invoke();
		}

		public void EmptyAllCells()
		{
			if (IsEnergyFull())
			{
				CellFillStartTime = (long)Now();
			}

			NumOfFullCells = 0;
			Save();

			for (int i = NumOfCells - 1; i >= 0; i--)
			{
				OnCellRemoved?.Invoke(i);
			}
		}

		public void EnableFastFillTime(bool enabled)
		{
			FastFillTime = enabled;
		}

		/// <summary>
		/// Fills every cell whose time has come and reports how far the next one is.
		/// </summary>
		private void Refill()
		{
			if (IsEnergyFull())
			{
				return;
			}

			double elapsed = Now() - CellFillStartTime;
			while (elapsed >= FillTime && !IsEnergyFull())
			{
				elapsed -= FillTime;
				CellFillStartTime += FillTime;
				NumOfFullCells++;
				Save();

				OnCellRefilled?.Invoke(NumOfFullCells - 1);
				if (IsEnergyFull())
				{
					OnEnergyRefilled?.Invoke();
				}
			}

			if (!IsEnergyFull())
			{
				OnCellProgressUpdated?.Invoke(NumOfFullCells, (float)(elapsed / FillTime));
			}
		}

		private void Load()
		{
			NumOfFullCells = UserPrefs.GetInt(UserPrefsKeys.NumOfFullCellsKey, NumOfCells);
			CellFillStartTime = UserPrefs.GetInt(UserPrefsKeys.CellFillStartTimeKey, (int)Now());
		}

		private void Save()
		{
			UserPrefs.SetInt(UserPrefsKeys.NumOfFullCellsKey, NumOfFullCells);
			UserPrefs.SetInt(UserPrefsKeys.CellFillStartTimeKey, (int)CellFillStartTime);
			UserPrefs.SaveDelayed();
		}

		private static double Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
		}
	}
}
