/*
 * Lets a pooled object be encased in ice at levels 0 to 3, each with its own textures, plus a
 * separate polygon collider and heavier, slower physics. OnInitialize caches the rigidbody's
 * starting mass and drag, which ToggleIce and OnReset restore when the ice goes. SetIceLevel sets
 * the look and calls ToggleIce, while HitIce and BreakIce lower the level and play effects through
 * GameController. Collision and trigger callbacks pass contacts through CanHandleCollision to
 * overridable enter and exit hooks.
 */
using UnityEngine;
using System;
using Renrebex.MiniGame.ItemsPool;

namespace Renrebex.MiniGame.DiscSlide {
	public class Item : MiniGamePoolObject {
		#region Inspector
		[Header("Item References")]
		[SerializeField]
		public Rigidbody2D RigidBody2D;
		
		[SerializeField]
		public Collider2D ObjectCollider;

		[Header("Ice Settings")]
		[SerializeField]
		private PolygonCollider2D IcePolygonCollider;

		[SerializeField]
		private float IceMass = 10f;

		[SerializeField]
		private float IceDrag = 5f;

		[SerializeField]
		private float IceAngularDrag = 10f;

		[SerializeField]
		private Renderer IceGraphics;

		[SerializeField]
		private Texture[] IceTexturesArray;

		[SerializeField]
		private Texture[] IceAlphasArray;
		#endregion

		public SpawnData SpawnData;

		public bool IsIce { get; private set; }
		public float DefaultMass { get; private set; }
		public float DefaultDrag { get; private set; }
		public float DefaultAngularDrag { get; private set; }
		public int IceLevel { get; private set; }

		private Color IceColor;

		/// <summary>
		/// Unity's Transparent queue value, so the ice material draws after opaque geometry.
		/// </summary>
		private const int IceRenderQueue = 3000;

		private int MainTexId;
		private int AlphaTexId;

		private int LastCollisionFrame;
		private int LastCollisionExitFrame;

		#region MiniGameObject
		protected override void OnInitialize () {
			LastCollisionFrame = 0;
			IceLevel = 0;

			// This non-ice baseline is what ToggleIce(false) and OnReset put back, so it must be
			// read before any ice is applied.
			if (RigidBody2D != null) {
				DefaultDrag = RigidBody2D.drag;
				DefaultMass = RigidBody2D.mass;
				DefaultAngularDrag = RigidBody2D.angularDrag;
			}

			MainTexId = Shader.PropertyToID ("_MainTex");
			AlphaTexId = Shader.PropertyToID ("_AlphaTex");

			if (IcePolygonCollider != null) {
				IcePolygonCollider.enabled = false;
			}
		}

		public override void OnReset() {
			if (ObjectCollider != null) {
				ObjectCollider.enabled = true;
			}

			if (IcePolygonCollider != null) {
				IcePolygonCollider.enabled = false;
			}

			// ToggleIce returns early when the item isn't iced, so the collider and physics lines
			// around it restore the non-ice state either way.
			ToggleIce (false);

			if (RigidBody2D != null) {
				RigidBody2D.mass = DefaultMass;
				RigidBody2D.drag = DefaultDrag;
				RigidBody2D.angularDrag = DefaultAngularDrag;
			}
		}

		public virtual void SetIceLevel(int iceLevel) {
			if (iceLevel < 0 || iceLevel > 3) {
				throw new ArgumentException ("Ice level accepts only values 0, 1, 2, 3!");
			}

			IceLevel = iceLevel;
			// SetIceColor rejects 0, so level 0 borrows the level-1 textures, which
			// ToggleIce(false) then hides if the item was iced.
			SetIceColor (Mathf.Max (IceLevel, 1));
			ToggleIce (iceLevel > 0);
		}

		private void SetIceColor(int iceLevel) {
			if (iceLevel < 1 || iceLevel > 3) {
				throw new ArgumentException ("SetIceColor accepts only values 1, 2, 3!");
			}

			// The arrays are read in reverse: level 3 uses index 0 and level 1 uses index 2, so
			// each needs at least three textures.
			int iceTexIndex = iceLevel - 1;
			IceGraphics.material.SetTexture (MainTexId, IceTexturesArray [2 - iceTexIndex]);
			IceGraphics.material.SetTexture (AlphaTexId, IceAlphasArray [2 - iceTexIndex]);
			IceGraphics.material.renderQueue = IceRenderQueue;
		}

		private void ToggleIce(bool toIce) {
			if (toIce == IsIce) {
				return;
			}

			// Freezing swaps ObjectCollider for IcePolygonCollider, applies the inspector ice
			// physics values and snaps rotation to identity; unfreezing reverses this and zeroes
			// IceLevel.
			if (toIce) {
				IsIce = true;
				IceGraphics.gameObject.SetActive (true);

				if (IcePolygonCollider != null) {
					IcePolygonCollider.enabled = true;
				}

				if (ObjectCollider != null) {
					ObjectCollider.enabled = false;
				}

				RigidBody2D.mass = IceMass;
				RigidBody2D.drag = IceDrag;
				RigidBody2D.angularDrag = IceAngularDrag;
				transform.rotation = Quaternion.identity;

			} else {
				IsIce = false;
				IceLevel = 0;
				IceGraphics.gameObject.SetActive (false);

				if (IcePolygonCollider != null) {
					IcePolygonCollider.enabled = false;
				}

				if (ObjectCollider != null) {
					ObjectCollider.enabled = true;
				}

				RigidBody2D.mass = DefaultMass;
				RigidBody2D.drag = DefaultDrag;
				RigidBody2D.angularDrag = DefaultAngularDrag;
				
			}

			// Runs after every state change, so overrides see the updated IsIce and physics
			// values.
			OnToggleIce (toIce);
		}

		protected virtual void OnToggleIce(bool toIce) {
			
		}

		#region Collision Handlers
		// Collisions
		void OnCollisionEnter2D(Collision2D collision) {
			// LastCollisionFrame is shared with OnTriggerEnter2D, so at most one enter per frame
			// reaches HandleCollisionEnter: touching two objects at once passes only the first
			// that CanHandleCollision accepts. Exits use their own frame field.
			if (Time.frameCount != LastCollisionFrame && CanHandleCollision (collision.gameObject, false)) {
				LastCollisionFrame = Time.frameCount;
				HandleCollisionEnter (collision.gameObject, collision.rigidbody);
			}
		}

		void OnCollisionExit2D(Collision2D collision) {
			if (Time.frameCount != LastCollisionExitFrame && CanHandleCollision (collision.gameObject, false)) {
				LastCollisionExitFrame = Time.frameCount;
				HandleCollisionExit (collision.gameObject, collision.rigidbody);
			}
		}

		void OnTriggerEnter2D(Collider2D other) {
			if (Time.frameCount != LastCollisionFrame && CanHandleCollision (other.gameObject, true)) {
				LastCollisionFrame = Time.frameCount;
				HandleCollisionEnter (other.gameObject, other.attachedRigidbody);
			}
		}

		void OnTriggerExit2D(Collider2D other) {
			if (Time.frameCount != LastCollisionExitFrame && CanHandleCollision (other.gameObject, true)) {
				LastCollisionExitFrame = Time.frameCount;
				HandleCollisionExit (other.gameObject, other.attachedRigidbody);
			}
		}

		/// <summary>
		/// Subclasses filter contacts here; trigger is true for calls from the trigger callbacks.
		/// </summary>
		protected virtual bool CanHandleCollision(GameObject other, bool trigger) {
			return true;
		}

		protected virtual void HandleCollisionEnter(GameObject otherGO, Rigidbody2D otherRigidBody) {
			
		}

		public void HitIce() {
			if (IceLevel <= 0) {
				return;
			}
			// Decrement, then apply: from 3 the level goes to 2 with hit effects, and from 1 it
			// goes to 0, which unfreezes the item and plays the break effects.
			SetIceLevel (--IceLevel);

			PlayIceHitEffects (IceLevel <= 0);
		}

		public void BreakIce() {
			if (IceLevel <= 0) {
				return;
			}
			SetIceLevel (0);

			PlayIceHitEffects (true);
		}

		/// <summary>
		/// finalBreak picks break or hit particles and sound, emitted at the item's position.
		/// </summary>
		private void PlayIceHitEffects(bool finalBreak = false) {
			if (finalBreak) {
				GameController.Instance.VfxController.EmitIceBreakParticles (transform.position);
				GameController.Instance.SoundController.PlayCollidePogIceBreak ();
			} else {
				GameController.Instance.VfxController.EmitIceHitParticles (transform.position);
				GameController.Instance.SoundController.PlayCollidePogIce ();
			}
		}
		

		protected virtual void HandleCollisionExit(GameObject otherGO, Rigidbody2D rigidBody) {
			
		}
		#endregion

		#endregion
	}
}
