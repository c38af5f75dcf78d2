/*
 * One playing instance of audio event data, an object of its own under the parent it was created
 * for. It keeps its state: playing, paused, stopping and stopped, its volume and its attributes.
 * Pause keeps it playing, so it can be unpaused. Stop with fade lowers it over the data's fade-out
 * time before it is stopped; without fade it stops at once. A stopped AutoDelete event destroys
 * itself. The engine plays no sound here; the event only keeps this state.
 */
using UnityEngine;

namespace Renrebex.Audio {

  public class AudioEvent : MonoBehaviour {

    private AudioEventData Data;
    private float FadeLevel;

    public EAudioEventAttributes EventAttributes { get; set; }
    public EAudioEventState State { get; private set; }
    public EFadeDirection FadeDirection { get; private set; }
    public float Volume { get; set; }

    public bool IsPlaying {
      get { return (State & EAudioEventState.Playing) != 0; }
    }

    /// <summary>
    /// Called by AudioEventManager right after it creates the event.
    /// </summary>
    public void Setup(AudioEventData data, EAudioEventAttributes attributes) {
      Data = data;
      Volume = data.Volume;
      EventAttributes = attributes;
      if ((data.Attributes & EAudioEventDataAttributes.StopOnSceneChange) != 0) {
        EventAttributes |= EAudioEventAttributes.StopOnSceneChange;
      }
    }

    public void Play() {
      State = EAudioEventState.Playing;
      FadeDirection = EFadeDirection.Idle;
      FadeLevel = 1f;
    }

    public void Pause(bool pause) {
      if (pause) {
        State |= EAudioEventState.Paused;
      } else {
        State &= ~EAudioEventState.Paused;
      }
    }

    public void Stop(bool fade = true) {
      if (fade && IsPlaying && Data.FadeOutTime > 0f) {
        State |= EAudioEventState.Stopping;
        FadeDirection = EFadeDirection.FadeOut;
      } else {
        StopNow();
      }
    }

    private void Update() {
      if (FadeDirection == EFadeDirection.FadeOut && (State & EAudioEventState.Paused) == 0) {
        FadeLevel -= Time.deltaTime / Data.FadeOutTime;
        if (FadeLevel <= 0f) {
          StopNow();
        }
      }
    }

    private void StopNow() {
      State = EAudioEventState.Stopped;
      FadeDirection = EFadeDirection.Idle;
      if ((EventAttributes & EAudioEventAttributes.AutoDelete) != 0) {
        Destroy(gameObject);
      }
    }
  }
}
