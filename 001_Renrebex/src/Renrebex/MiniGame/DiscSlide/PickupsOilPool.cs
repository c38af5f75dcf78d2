using Renrebex.MiniGame.ItemsPool;
using UnityEngine;
using Renrebex.MiniGame.Utility;


namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupsOilPool : PickupsPool
	{
		protected override int PoolSize
		{
			get
			{
				return 3;
			}
		}
	}
}
