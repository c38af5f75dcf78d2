/*
 * Plays the level tree's sound effects and background music from clips assigned in the Unity
 * inspector. Each effect method goes through PlaySound, which skips unassigned clips and respects
 * the main audio player's SFX mute. Background music is a separate AudioEvent created by
 * AudioEventManager from serialized data. Starting it does nothing while music is muted. Stopping
 * it marks the event for automatic deletion, stops it and clears the reference.
 */
using Renrebex.Audio;
using UnityEngine;

using Logic = Renrebex.Logic;

namespace Renrebex.MiniGameTemplate
{
    public class SoundController : MonoBehaviour
    {
        [Header("Audio clips")]
        [SerializeField]
        AudioEventObject LevelTreeLevelUp;
        [SerializeField]
        AudioEventObject LevelTreeLevelClick;
        [SerializeField]
        AudioEventObject LevelTreeSpecialLevelUnlocked;
        [SerializeField]
        AudioEventObject LifeLost;
        [SerializeField]
        AudioEventData LevelTreeBackgroundMusicData;
        [SerializeField]
        AudioEventObject LevelTreePogJump;
        [SerializeField]
        AudioEventObject LevelTreeLevelLockBrake;

        /// <summary>
        /// Holds the running music event. It is null before the first start, after a stop, or when
        /// creation returned null.
        /// </summary>
        AudioEvent LevelTreeBackgroundMusicEvent;

        public string Tag
        {
            get
            {
                return GetType().Name;
            }
        }

        public void PlayLevelTreeLevelUp()
        {
            PlaySound(LevelTreeLevelUp);
        }

        public void PlayLevelTreeLevelClick()
        {
            PlaySound(LevelTreeLevelClick);
        }

        public void PlayLifeLost()
        {
            PlaySound(LifeLost);
        }

        public void PlayLevelTreeSpecialLevelUnlocked()
        {
            PlaySound(LevelTreeSpecialLevelUnlocked);
        }

        public void PlayLevelTreeBackgroundMusic(bool start)
        {
            if (start)
            {
                // The music mute is checked only when starting, so muting later does not stop
                // music that is already playing.
                if (Main.Instance.MainAudioPlayer.MuteMusic)
                {
                    return;
                }
                LevelTreeBackgroundMusicEvent =
                    Logic.Manager<AudioEventManager>.Instance.CreateAudioEvent
                        (LevelTreeBackgroundMusicData.GetAudioEventData());
                // CreateAudioEvent can return null, so playback is skipped rather than throwing.
                if (LevelTreeBackgroundMusicEvent != null)
                {
                    LevelTreeBackgroundMusicEvent.Play();
                }
            }
            else if (LevelTreeBackgroundMusicEvent != null)
            {
                // The |= keeps the event's other attributes and only adds AutoDelete.
                LevelTreeBackgroundMusicEvent.EventAttributes |= EAudioEventAttributes.AutoDelete;
                LevelTreeBackgroundMusicEvent.Stop(false);
                // Clearing the reference makes a second stop call do nothing.
                LevelTreeBackgroundMusicEvent = null;
            }
        }

        public void PlayLevelTreePogJump()
        {
            PlaySound(LevelTreePogJump);
        }

        public void PlayLevelTreeLevelLockBrake()
        {
            PlaySound(LevelTreeLevelLockBrake);
        }

        private void PlaySound(AudioEventObject sound)
        {
            // Both conditions must hold: a missing clip or muted SFX silently skips the sound.
            if (sound != null && !Main.Instance.MainAudioPlayer.MuteSfx)
            {
                sound.Play();
            }
        }
    }
}
