/*
 * The rules Main and the audio framework rest on: the back key goes to the topmost layer (dialog,
 * then mini-game, then game state), pause and resume fan out to the states and set the reminders,
 * and a state change stops the sound effects and background sounds.
 */
using System.Reflection;
using Renrebex.Audio;
using Renrebex.Logic;
using Renrebex.MiniGame.State.GameState;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public class MainAndAudioTests
    {
        /// <summary>
        /// A dialog without a dialog object that closes on any action and counts pause and resume.
        /// </summary>
        private class ProbeDialogState : BaseDialogState
        {
            public int Pauses;
            public int Resumes;

            public ProbeDialogState(MgtDialogStateManager stateManager) : base(stateManager)
            {
            }

            public override void OnAction(DialogAction dialogAction, object data)
            {
                ChangeState();
            }

            public override void OnAppPause()
            {
                Pauses++;
            }

            public override void OnAppResume()
            {
                Resumes++;
            }
        }

        private static AudioEventData SoundData(EAudioEventDataAttributes attributes = EAudioEventDataAttributes.None)
        {
            AudioEventData data = new AudioEventData();
            data.Clips = new AudioClip[] { new AudioClip() };
            data.Attributes = attributes;
            return data;
        }

        [Fact]
        public void BackKey_GoesToTheDialog_ThenTheMiniGame_ThenTheGameState()
        {
            Main main = TestGame.Boot();
            MiniGameStateManager miniGame = main.MiniGameStateManager;
            ProbeDialogState dialog = new ProbeDialogState(main.DialogStateManager);
            miniGame.Enter();
            Assert.True(main.DialogStateManager.OpenDialog(dialog));

            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Null(main.DialogStateManager.CurrentState);
            Assert.Same(miniGame.MiniGamePlayState, miniGame.CurrentState);

            // Back in play pauses the game and asks whether to leave it.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Same(miniGame.MiniGamePauseState, miniGame.CurrentState);
            Assert.Same(main.DialogStateManager.ExitConfirmationDialogState, main.DialogStateManager.CurrentState);
            Assert.Same(main.GameStateManager.MenuState, main.GameStateManager.CurrentState);
            Assert.False(EngineHost.QuitRequested);

            // With neither a dialog nor a mini-game, back in the menu quits the app.
            main = TestGame.Boot();
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Null(main.GameStateManager.CurrentState);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void PauseAndResume_ReachTheStates_AndPauseSetsTheReminders()
        {
            Main main = TestGame.Boot();
            ProbeDialogState dialog = new ProbeDialogState(main.DialogStateManager);
            Assert.True(main.DialogStateManager.OpenDialog(dialog));

            // With full energy only the come-back reminders are set, one and three days ahead.
            EngineHost.SetApplicationPause(true);
            Assert.Equal(1, dialog.Pauses);
            Assert.Equal(new[] { 24L * 60 * 60, 3L * 24 * 60 * 60 },
                TestGame.Device.Reminders.ConvertAll(reminder => reminder.FireTimeSecs));
            Assert.Equal(main.LocalizationManager.GetText(MainGameLogic.ReminderPostponed1Key),
                TestGame.Device.Reminders[0].Text);

            EngineHost.SetApplicationPause(false);
            Assert.Equal(1, dialog.Resumes);

            // Out of energy, the next pause also reminds when the energy is full again.
            TestGame.Device.Reminders.Clear();
            main.EnergyController.EmptyAllCells();
            long secondsUntilFull = main.EnergyController.SecondsUntilEnergyFull();
            EngineHost.SetApplicationPause(true);
            Assert.Equal(3, TestGame.Device.Reminders.Count);
            Assert.Equal(main.LocalizationManager.GetText(MainGameLogic.ReminderEnergyFullKey),
                TestGame.Device.Reminders[0].Text);
            Assert.Equal(secondsUntilFull, TestGame.Device.Reminders[0].FireTimeSecs);
        }

        [Fact]
        public void StateChange_StopsSfxAndBackgroundSounds_AndKeepsOtherMusic()
        {
            Main main = TestGame.Boot();
            AudioEventObject sound = new GameObject("Sound").AddComponent<AudioEventObject>();
            typeof(AudioEventObject).GetField("Data", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(sound, SoundData());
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
