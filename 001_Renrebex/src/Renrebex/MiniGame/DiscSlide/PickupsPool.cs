/*
 * Pool base that ties pickup visibility to pool state. SpawnPickup takes an item, places it, shows
 * it and attaches a new PickupSpawnData recording its position, type and the item itself.
 * DespawnItem hides the item after the base pool takes it back.
 */
using Renrebex.MiniGame.ItemsPool;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupsPool : MiniGamePool
	{
		public override void DespawnItem(MiniGamePoolObject item, bool soft = false)
		{
			base.DespawnItem(item, soft);
			((PickupController)item).SetVisible(false);
		}

		public PickupController SpawnPickup(Vector3 position)
		{
		
			PickupController itemRef = SpawnItem(null) as PickupController;
			itemRef.transform.position = position;

			//Set item visible
			itemRef.SetVisible(true);

			PickupSpawnData spawnData = new PickupSpawnData();
			spawnData.Position = position;
			spawnData.Type = itemRef.Type;
			spawnData.ItemRef = itemRef;

			itemRef.SpawnData = spawnData;
			return itemRef;
		}
	}
}
