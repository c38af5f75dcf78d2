/*
 * Creates the audio events, each on a new object under the given parent or, without one, under the
 * manager, which is kept across scene loads. The event takes the attributes it is created with and
 * the data's StopOnSceneChange. StopEventsOnSceneChange stops, without fading, every event that
 * carries StopOnSceneChange.
 */
using Renrebex.Logic;
using UnityEngine;

namespace Renrebex.Audio {

  public class AudioEventManager : Manager<AudioEventManager> {

    /// <summary>
    /// Returns null when there is no data to play.
    /// </summary>
    public AudioEvent CreateAudioEvent(AudioEventData data, Transform parent = null,
        EAudioEventAttributes attributes = EAudioEventAttributes.None) {
      if (data == null) {
        return null;
      }

      GameObject eventObject = new GameObject("AudioEvent");
      eventObject.transform.SetParent(parent != null ? parent : transform, false);
      AudioEvent audioEvent = eventObject.AddComponent<AudioEvent>();
      audioEvent.Setup(data, attributes);
      return audioEvent;
    }

    public void StopEventsOnSceneChange() {
      foreach (AudioEvent audioEvent in FindObjectsOfType<AudioEvent>()) {
        if ((audioEvent.EventAttributes & EAudioEventAttributes.StopOnSceneChange) != 0) {
          audioEvent.Stop(false);
        }
      }
    }
  }
}
