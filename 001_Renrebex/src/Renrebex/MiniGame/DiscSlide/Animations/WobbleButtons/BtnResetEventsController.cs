/*
 * Plays the assigned particle system when StartRestartBubblesParticles is called; if none is
 * assigned, the call does nothing.
 */
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide.Animations.WobbleButtons
{
    public class BtnResetEventsController : MonoBehaviour
    {

        [SerializeField]
        ParticleSystem ParticleSystem;

        public void StartRestartBubblesParticles()
        {
            if (ParticleSystem != null) ParticleSystem.Play();
        }

    }
}
