/*
 * Holds the level number and preview flag passed to the level tree. The constructor sets both, and
 * their setters are private.
 */
using UnityEngine;
using Renrebex.UI;
using Renrebex.MiniGameTemplate.UI;
using Renrebex.MiniGameTemplate.GameState;

namespace Renrebex.MiniGameTemplate.UI.Scene
{
	public class LevelUpData
	{
		public LevelUpData(int level, bool preview)
		{
			Level = level;
			IsPreview = preview;
		}

		public int Level
		{
			get;
			private set;
		}

		public BaseGameState ReturnToState
		{
			get;
			private set;
		}

		public bool IsPreview
		{
			get;
			private set;
		}
	}
}
