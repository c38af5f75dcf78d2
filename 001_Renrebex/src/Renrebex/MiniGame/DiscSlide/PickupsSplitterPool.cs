/*
 * Pool of splitter pickups, holding 9 items.
 */
using UnityEngine;


namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupsSplitterPool : PickupsPool
	{
		protected override int PoolSize
		{
			get
			{
				return 9;
			}
		}
	}
}
