/*
 * Acts as the sound front end for the disc slide mini game. Each public Play method picks a
 * serialized audio event, sets its volume where needed, and plays it unless sound effects are
 * muted. Collision and oil hits take their volume from impact velocity through a curve, and
 * moves-left cues scale it by a power of a multiplier. The mariachi loop is a separately created
 * audio event that is kept so it can be paused and stopped later.
 */
using Renrebex.Audio;
using Renrebex.MiniGameTemplate;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
    public class SoundController : MiniGameObject
    {
        [Header("Audio event objects")]
        [SerializeField] AudioEventObject StretchPog = null;
        [SerializeField] AudioEventObject ShootPog = null;
        [SerializeField] AudioEventObject MergePogPog = null;
        [SerializeField] AudioEventObject MergeLastPog = null;
        [SerializeField] AudioEventObject MergeCombo = null;
        [SerializeField] AudioEventObject CollidePogPog = null;
        [SerializeField] AudioEventObject CollidePogWall = null;
        [SerializeField] AudioEventObject CollidePogIce = null;
        [SerializeField] AudioEventObject CollidePogIceBreak = null;
        [SerializeField] AudioEventObject SplitPog = null;
        [SerializeField] AudioEventObject LevelStart = null;
        [SerializeField] AudioEventObject LevelComplete = null;
        [SerializeField] AudioEventObject MovesLeft3 = null;
        [SerializeField] AudioEventObject MovesLeft2 = null;
        [SerializeField] AudioEventObject MovesLeft1 = null;
        [SerializeField] AudioEventObject HitOil = null;
        [SerializeField] AudioEventObject HitChilli = null;
        [SerializeField] AudioEventData MariachiLoopData = null;
        [SerializeField] AudioEventObject MariachiEnd = null;

        [Header("Other")]
        [SerializeField] public AudioClip BackgroundMusic;

        [Header("Collision parameters")]
        [SerializeField] AnimationCurve VeclocityVolumeCurve = null;
        [SerializeField] float MinVelocity = 0;
        [SerializeField] float MaxVelocity = 10;
        [SerializeField] float MovesLeftMultiplier;
               
        /// <summary>
        /// Holds the running mariachi loop between PlayMariachiLoop(true) and
        /// PlayMariachiLoop(false). It is null when no loop has been created or after one is
        /// stopped.
        /// </summary>
        private AudioEvent MariachiLoop;
        /// <summary>
        /// Holds the width of the velocity range, MaxVelocity minus MinVelocity, and is used as the
        /// divisor in GetVelocityVolume. With the defaults 0 and 10 it is 10. It is set only in
        /// OnInitialize.
        /// </summary>
        private float MaxVelocityNormalized;

        protected override void OnInitialize()
        {
            MaxVelocityNormalized = MaxVelocity - MinVelocity;
        }

        public override void OnReset()
        {
        }

        /// <summary>
        /// Only a loop that is currently playing is paused or resumed. One-shot events are not
        /// touched here.
        /// </summary>
        public override void SetPaused(bool paused)
        {
            if (MariachiLoop != null && MariachiLoop.IsPlaying)
            {
                MariachiLoop.Pause(paused);
            }
        }

        public void PlayStretchPog()
        {
            PlaySound(StretchPog);
        }
        public void PlayShootPog()
        {
            PlaySound(ShootPog);
        }

        public void PlayMergePogPog()
        {
            PlaySound(MergePogPog);
        }

        public void PlayMergeLastPog()
        {
            PlaySound(MergeLastPog);
        }

        public void PlayMergeCombo()
        {
            PlaySound(MergeCombo);
        }

        public void PlayCollidePogPog(float velocity)
        {
            CollidePogPog.Volume = GetVelocityVolume(velocity);
            PlaySound(CollidePogPog);
        }

        public void PlayCollidePogWall(float velocity)
        {
            CollidePogWall.Volume = GetVelocityVolume(velocity);
            PlaySound(CollidePogWall);
        }

        /// <summary>
        /// Ice hits ignore velocity and play at full volume.
        /// </summary>
        public void PlayCollidePogIce()
        {
            CollidePogIce.Volume = 1;
            PlaySound(CollidePogIce);
        }

        public void PlayCollidePogIceBreak()
        {
            CollidePogIceBreak.Volume = 1;
            PlaySound(CollidePogIceBreak);
        }

        public void PlaySplitPog()
        {
            PlaySound(SplitPog);
        }

        public void PlayLevelStart()
        {
            PlaySound(LevelStart);
        }

        public void PlayLevelComplete()
        {
            PlaySound(LevelComplete);
        }

        /// <summary>
        /// The moves value selects which cue plays. Only 1, 2 and 3 have a cue, and any other value
        /// does nothing. Volume is MovesLeftMultiplier raised to count: with a multiplier of 0.8
        /// and count 2 it is 0.64, and count 0 gives 1.
        /// </summary>
        public void PlayMovesLeft(int moves, float count)
        {
            switch (moves)
            {
                case 3:
                    MovesLeft3.Volume = Mathf.Pow(MovesLeftMultiplier, count);
                    PlaySound(MovesLeft3);
                    break;
                case 2:
                    MovesLeft2.Volume = Mathf.Pow(MovesLeftMultiplier, count);
                    PlaySound(MovesLeft2);
                    break;
                case 1:
                    MovesLeft1.Volume = Mathf.Pow(MovesLeftMultiplier, count);
                    PlaySound(MovesLeft1);
                    break;
                default: break;
            }
        }

        public void PlayOilHit(float velocity)
        {
            HitOil.Volume = GetVelocityVolume(velocity);
            PlaySound(HitOil);
        }

        public void PlayHitChilli()
        {
            PlaySound(HitChilli);
        }

        public void PlayMariachiLoop(bool start)
        {
            // A muted start returns before any event is created, so no loop exists to pause or
            // stop afterwards. A stop request still goes ahead while muted.
            if (start && Main.Instance.MainAudioPlayer.MuteSfx)
            {
                return;
            }

            if (start)
            {
                // The loop is built from its data at play time rather than played from a
                // serialized object. The manager's result is null-checked before Play.
                MariachiLoop = Logic.Manager<AudioEventManager>.Instance.CreateAudioEvent(MariachiLoopData.GetAudioEventData(), null, EAudioEventAttributes.None);
                if (MariachiLoop != null)
                {
                    MariachiLoop.Play();
                }
            }
            else
            {
                if (MariachiLoop != null)
                {
                    // The event is marked AutoDelete before it is stopped. The reference is then
                    // dropped so SetPaused and later stop calls ignore it.
                    MariachiLoop.EventAttributes |= EAudioEventAttributes.AutoDelete;
                    MariachiLoop.Stop(false);
                    MariachiLoop = null;
                }
            }
        }

        public void PlayMariachiEnd()
        {
            PlaySound(MariachiEnd);
        }

        /// <summary>
        /// Velocity is normalized into the curve's input. With MinVelocity 0 and MaxVelocity 10, a
        /// velocity of 5 evaluates the curve at 0.5. Velocities outside the range give inputs below
        /// 0 or above 1, which the AnimationCurve resolves through its own wrap settings.
        /// </summary>
        private float GetVelocityVolume(float velocity)
        {
            float percentage = (velocity - MinVelocity) / MaxVelocityNormalized;
            return VeclocityVolumeCurve.Evaluate(percentage);
        }

        /// <summary>
        /// Every one-shot passes through here, so an event left unassigned in the inspector is
        /// skipped and the global sfx mute is honoured.
        /// </summary>
        private void PlaySound(AudioEventObject sound)
        {
            if (sound != null && !Main.Instance.MainAudioPlayer.MuteSfx)
            {
                sound.Play();
            }
        }
    }
}
