/*
 * Pool of oil pickups, holding 3 items.
 */
using Renrebex.MiniGame.ItemsPool;
using UnityEngine;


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
