/*
 * Plays the sounds that belong to no single screen: the mini-game's background music and one-shot
 * sound effects, both as audio events. The music and SFX switches come from the app's native
 * settings; they are read when the player wakes and again by ApplySfx, which the screens call when
 * the native settings menu closes. Muted sounds are not started. The background music pauses and
 * resumes around the settings menu and the game's breaks, and stops instead of resuming when music
 * was muted meanwhile. On a scene change every SFX and background sound stops.
 */
using Renrebex.Audio;
using Renrebex.Logic;
using Renrebex.Sdk;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.Audio
{
    public class MainAudioPlayer : MonoBehaviour
    {
        private AudioEvent BackgroundMusic;

        public bool MuteMusic { get; private set; }
        public bool MuteSfx { get; private set; }

        private void Awake()
        {
            ApplySfx();
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// Reads the music and SFX switches from the native settings.
        /// </summary>
        public void ApplySfx()
        {
            IApplicationPlugin application = Main.Instance.O7VesselInterface.Application;
            MuteMusic = !application.GetMusicEnabled();
            MuteSfx = !application.GetSfxEnabled();
        }

        /// <summary>
        /// Replaces the background music with the clip, looped; with music muted there is none.
        /// </summary>
        public void PlayBackgroundMusic(AudioClip clip)
        {
            if (BackgroundMusic != null)
            {
                BackgroundMusic.Stop(false);
                BackgroundMusic = null;
            }

            if (clip != null && !MuteMusic)
            {
                BackgroundMusic = CreateClipEvent(clip, ELoopMode.LoopSingle);
                BackgroundMusic.Play();
            }
        }

        public void PauseBackgroudMusic()
        {
            if (BackgroundMusic != null)
            {
                BackgroundMusic.Pause(true);
            }
        }

        public void UnpauseBackgroudMusic()
        {
            if (BackgroundMusic == null)
            {
                return;
            }

            if (MuteMusic)
            {
                BackgroundMusic.Stop(false);
                BackgroundMusic = null;
            }
            else
            {
                BackgroundMusic.Pause(false);
            }
        }

        public void PlayOneShotSoundSFX(AudioClip clip)
        {
            if (clip != null && !MuteSfx)
            {
                CreateClipEvent(clip, ELoopMode.OneShot).Play();
            }
        }

        public void StopSfxAndBackgroundSoundsOnSceneChange()
        {
            Manager<AudioEventManager>.Instance.StopEventsOnSceneChange();
        }

        private AudioEvent CreateClipEvent(AudioClip clip, ELoopMode loopMode)
        {
            AudioEventData data = new AudioEventData();
            data.Clips = new AudioClip[] { clip };
            data.LoopMode = loopMode;
            return Manager<AudioEventManager>.Instance.CreateAudioEvent(data, transform,
                EAudioEventAttributes.AutoDelete | EAudioEventAttributes.StopOnSceneChange);
        }
    }
}
