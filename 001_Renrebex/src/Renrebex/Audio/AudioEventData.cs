/*
 * What an audio event plays, kept as serialized data: its clips, volume, loop mode, the time a
 * fading stop takes and whether the event stops on a scene change. GetAudioEventData gives the data
 * an event is created from.
 */
using System;
using UnityEngine;

namespace Renrebex.Audio {

  [Serializable]
  public class AudioEventData {

    public AudioClip[] Clips;
    public float Volume = 1f;
    public ELoopMode LoopMode;
    public float FadeOutTime = 0.5f;
    public EAudioEventDataAttributes Attributes;

    public AudioEventData GetAudioEventData() {
      return this;
    }
  }
}
