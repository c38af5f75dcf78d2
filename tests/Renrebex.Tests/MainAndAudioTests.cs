/*
 * The rule of the audio framework that the jobs leave out: a state change stops the sound effects
 * and the background sounds, and keeps other music. Back routing, pause and resume fan-out and the
 * mute flags are in the jobs' tests (Job03 to Job05, Job39, Job46, Job47).
 */
using Renrebex.Audio;
using Renrebex.Logic;
using Renrebex.MiniGameTemplate;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public class MainAndAudioTests
    {
        private static AudioEventData SoundData(EAudioEventDataAttributes attributes = EAudioEventDataAttributes.None)
        {
            return new AudioEventData { Clips = new[] { new AudioClip() }, Attributes = attributes };
        }

        [Fact]
        public void StateChange_StopsSfxAndBackgroundSounds_AndKeepsOtherMusic()
        {
            Main main = TestGame.Boot();
            AudioEventObject sound = TestGame.Set(new GameObject("Sound").AddComponent<AudioEventObject>(), "Data", SoundData());
            AudioEvent music = Manager<AudioEventManager>.Instance.CreateAudioEvent(SoundData());
            AudioEvent backgroundSound = Manager<AudioEventManager>.Instance.CreateAudioEvent(
                SoundData(EAudioEventDataAttributes.StopOnSceneChange));

            sound.Play();
            main.MainAudioPlayer.PlayOneShotSoundSFX(new AudioClip());
            music.Play();
            backgroundSound.Play();
            AudioEvent soundEvent = sound.GetComponentInChildren<AudioEvent>();
            Assert.True(soundEvent.IsPlaying);

            Assert.True(main.GameStateManager.FireAction(GameAction.OpenPreferences));
            EngineHost.RunFrames(3);
            Assert.Same(main.GameStateManager.PreferencesState, main.GameStateManager.CurrentState);

            // The sound effects delete themselves once stopped.
            Assert.True(soundEvent == null);
            Assert.Equal(new[] { music, backgroundSound }, Object.FindObjectsOfType<AudioEvent>());
            Assert.False(backgroundSound.IsPlaying);
            Assert.True(music.IsPlaying);
        }
    }
}
