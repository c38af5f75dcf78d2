/*
 * Pooled costume holding the hat, guitar and mustache objects and the sequence that animates them.
 * MariachiController binds and positions these parts.
 */
using Renrebex.MiniGame.ItemsPool;
using Renrebex.Sequencer;
using UnityEngine;


namespace Renrebex.MiniGame.DiscSlide
{
	public class MariachiCostumeController : MiniGamePoolObject
	{
		public GameObject Hat;

		public GameObject Guitar;

		public GameObject Mustache;

		public SequencerSequence SequencerSequence;

		protected override void OnInitialize()
		{
		}

		public override void OnReset()
		{
		}
	}
}
