/*
 * A sound placed in a scene: audio event data and a volume. Each Play starts a new event from the
 * data under this object, at the data's volume scaled by Volume. Like every sound effect the event
 * stops on a scene change, and it deletes itself once stopped.
 */
using Renrebex.Logic;
using UnityEngine;

namespace Renrebex.Audio {

  public class AudioEventObject : MonoBehaviour {

    [SerializeField]
    private AudioEventData Data = null;

    private float volume = 1f;

    public float Volume {
      get { return volume; }
      set { volume = value; }
    }

    public void Play() {
      AudioEvent audioEvent = Manager<AudioEventManager>.Instance.CreateAudioEvent(Data, transform,
          EAudioEventAttributes.AutoDelete | EAudioEventAttributes.StopOnSceneChange);
      if (audioEvent != null) {
        audioEvent.Volume *= Volume;
        audioEvent.Play();
      }
    }
  }
}
