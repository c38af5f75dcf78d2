/*
 * Abstract base for pickups. Each carries its PickupType and spawn data and starts hidden in
 * Awake. SetVisible switches the renderer and collider together, so a hidden pickup neither shows
 * nor collides.
 */
using UnityEngine;
using System;


namespace Renrebex.MiniGame.DiscSlide
{

	public abstract class PickupController : Item
	{
		public bool IsVisible { get; private set; }

		[SerializeField]
		protected Renderer Renderer;

		public PickupType Type;
		public PickupSpawnData SpawnData;

		public static PickupType GetPickupTypeById(int id)
		{
			// Returns the enum value at that position in the order Enum.GetValues lists them. An
			// id outside the range throws.
			return (PickupType)Enum.GetValues(typeof(PickupType)).GetValue(id);
		}

		protected override void Awake()
		{
			base.Awake();
			SetVisible(false);
		}

		public void SetVisible(bool visible)
		{
			IsVisible = visible;
			Renderer.enabled = visible;
			ObjectCollider.enabled = visible;
		}

		public override string ToString()
		{
			return string.Format("[PickupController pickup={0}]", GetType().Name);
		}

		public override void SetPaused(bool paused)
		{
			base.SetPaused(paused);
		}

		public abstract void Activate();
	}
}
