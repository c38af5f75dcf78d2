/*
 * Drives a pog's mariachi mode. Activating it breaks any ice, stops splitting, turns the pog
 * upright, borrows a costume from the pool, binds the pog graphics to the costume's sequencer and
 * starts the dance. The master pog also shows the guitar, becomes the static MasterMariachi and
 * gets the music-notes particles. While the game is in mariachi state, active non-master mariachis
 * drift toward the master each fixed update, and pause and resume stop and restart the sequence
 * and notes. Deactivating fires the pickup-end callback, returns the costume to the pool and stops
 * the notes.
 */
using Renrebex.MiniGame.ItemsPool;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
	public class MariachiController : PickupBehavior
	{
		[SerializeField]
		private float MoveSpeed = 0.01f;

		/// <summary>
		/// Shared by every instance. The last pog made master overwrites it, and nothing in this
		/// class clears it.
		/// </summary>
		public static PogController MasterMariachi = null;

		public MariachiCostumeController MariachiCostume { get; private set; }

		public bool IsMaster { get; private set; }

		public bool IsActive { get; private set; }

		[SerializeField]
		private PogController PogController;

		[HideInInspector]
		public PogsPool PogsPool;

		[HideInInspector]
		public MariachiCostumePool MariachiCostumePool;

		[HideInInspector]
		public ParticleSystem MusicNotesPS;

		private const string SeqencerParamaterName = "parent";
		/// <summary>
		/// Stays -1 until the first AttachCostume looks the index up by name on the costume's
		/// sequence.
		/// </summary>
		private int SeqencerParamaterIndex = -1;

		#region Lifecycle methods
		protected override void OnInitialize()
		{
			base.OnInitialize();
			MariachiCostumePool = GameController.Instance.MariachiCostumePool;
		}

		public override void OnReset()
		{
			base.OnReset();
			IsMaster = false;
			IsActive = false;
			MariachiCostumePool = GameController.Instance.MariachiCostumePool;
		}

		protected override void OnPause()
		{
			base.OnPause();
			if (!GameController.Instance.IsInMariachiState || !IsActive)
			{
				return;
			}
		
			MariachiCostume.SequencerSequence.Stop();
			MusicNotesPS.Pause();
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (!GameController.Instance.IsInMariachiState || !IsActive)
			{
				return;
			}
		
			MariachiCostume.SequencerSequence.Play(false);
			MusicNotesPS.Play();
		}

		protected override void OnFixedUpdate()
		{
			base.OnFixedUpdate();
			if (!GameController.Instance.IsInMariachiState)
			{
				return;
			}
			//Behaviours of mariachis who are not master
			if (!IsActive)
			{
				return;
			}

			if (!IsMaster && MasterMariachi != null)
			{
				Vector3 dir = (MasterMariachi.transform.position - transform.position).normalized;
				// Moves a fixed MoveSpeed step per physics tick, not scaled by time.
				transform.Translate(dir * MoveSpeed);
			}
		}

		#endregion

		public void SetMariachiState(bool active, Transform parent = null, bool isMaster = false)
		{
			// Both activation and deactivation are ignored until the pog has finished shrinking.
			if (!PogController.ShrinkCompleted)
			{
				return;
			}
			// This runs on every accepted call, so the collision setting follows the requested
			// state even if IsActive already matches.
			PogController.SetIgnoreCollisionToOtherTypePogs(active);

			if (MusicNotesPS == null)
			{
				MusicNotesPS = GameController.Instance.MariachiCostumePS;
			}

			if (active)
			{
				// The IsActive guard keeps repeated activations from spawning a second costume.
				if (!IsActive)
				{

                    if (PogController.IsIce)
                    {
                        PogController.BreakIce();
                    }

					OnPickupActivate();

					//Stop any animations that are running
					IsActive = true;
					PogController.SetSplitState(false);
					PogController.RotateUpright();

					//Add costume to mariachi head
					AttachCostume(parent);

                    //Show Guitar only on master Pog
                    MariachiCostume.Guitar.SetActive(isMaster);

					//Add PogGraphics object to sequencer sequence parameter
					MariachiCostume.SequencerSequence.ClearListComponents(SeqencerParamaterIndex);
					// Pooled costumes are reused, so the parameter list is cleared before this
					// pog's graphics transform is bound. AttachCostume must run first, because it
					// sets MariachiCostume and resolves the parameter index.
					MariachiCostume.SequencerSequence.AddComponentToParameter(SeqencerParamaterIndex, PogController.PogGraphicsTransform);


					//Start dancing
					MariachiCostume.SequencerSequence.Play(true);

					if (isMaster)
					{
                        //Master Mariachi
						IsMaster = true;
						MasterMariachi = PogController;

						//Move MusicNotes PS to master Pog
						MusicNotesPS.transform.position = MariachiCostume.transform.position;

						//Start MusicNotesPS
						MusicNotesPS.Play();
					}
				}
			}
			else
			{
				if (IsActive)
				{
					OnPickupEnd();

					IsActive = false;
					DetachCostume();
					// The shared notes system stops whenever any mariachi deactivates, not only
					// the master.
					MusicNotesPS.Stop();
				}
			}
		}

		/// <summary>
		/// Draws the costume parts after the pog, in the order hat, guitar, mustache. A costume
		/// must be attached. Renderer.material gives each renderer its own material instance.
		/// </summary>
		public void SetRenderQueue(int value)
		{
			PogController.Renderer.material.renderQueue = value;
			MariachiCostume.Hat.GetComponent<Renderer>().material.renderQueue = value + 1;
			MariachiCostume.Guitar.GetComponent<Renderer>().material.renderQueue = value + 2;
			MariachiCostume.Mustache.GetComponent<Renderer>().material.renderQueue = value + 3;
		}

		public void AttachCostume(Transform parent)
		{
			// Resets the local transform so the costume sits at the parent's origin, unrotated and
			// at unit scale.
			MariachiCostume = MariachiCostumePool.SpawnItem(null) as MariachiCostumeController;
			MariachiCostume.transform.SetParent(parent);
			MariachiCostume.transform.localPosition = Vector3.zero;
			MariachiCostume.transform.localRotation = Quaternion.identity;
			MariachiCostume.transform.localScale = Vector3.one;

			if (SeqencerParamaterIndex == -1)
			{
				SeqencerParamaterIndex = MariachiCostume.SequencerSequence.FindParameterIndex(SeqencerParamaterName);
			}
		}

		public void DetachCostume()
		{
			// Returns quietly when no costume is held, so a second call after detaching does
			// nothing.
			if (MariachiCostume == null)
			{
				return;
			}

			if (MariachiCostumePool == null)
			{
				return;
			}

			MariachiCostumePool.DespawnItem(MariachiCostume);
			MariachiCostume = null;
		}
	}
}
