/*
 * Plays the character's jump on the level tree through a sequencer. StartAnimation writes the
 * start and end positions into the sequencer's "JellyFrom" and "JellyTo" vector parameters, with w
 * set to 0, and then plays it. When the sequencer reaches its landing event it calls
 * SequencerCharacterLandEvents, which fires the pre-land callback and then the land callback.
 */
using System;
using Renrebex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
	public class LevelTreeTomAnimationController : MonoBehaviour
	{
		[SerializeField] private Vector2 JumpScaleFactor;
		[SerializeField] private GameObject Image;
		[SerializeField] private Sequencer.SequencerSequence Sequencer;

		private Vector3 From;
		private Vector3 To;
		private float Duration;
		private float StartTime;
		private bool Animating;
		private bool TriggerPresentEvent;
		
		/// <summary>
		/// Plain Action fields, so assigning one replaces any earlier handler.
		/// </summary>
		public Action OnPreLandEvent;
		public Action OnTomLandEvent;
		
		private const float PreTomLandPercent = 0.2f;

		private const float ProlongLerpPositioningFactor = 1.1111112f;
		
		public GameObject GetAtlasImage()
		{
			return Image;
		}

		/// <summary>
		/// Plays Character Animation From Parameter using the Character's Sequencer
		/// </summary>
		public void StartAnimation(Vector3 from, Vector3 to)
		{
			Sequencer.SetVectorParameter(Sequencer.FindParameterIndex("JellyFrom"), 
			                                          new Vector4(from.x,from.y,from.z,0f));
			Sequencer.SetVectorParameter(Sequencer.FindParameterIndex("JellyTo"), 
			                                          new Vector4(to.x,to.y,to.z,0f));
			Sequencer.Play(true, false);
		}



		public void SequencerCharacterLandEvents()
		{
			// Pre-land handlers always run before land handlers, in the same call. Each is skipped
			// when it is null.
			OnPreLandEvent?.Invoke();
			OnTomLandEvent?.Invoke();
		}
	}
}
