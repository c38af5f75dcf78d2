/*
 * The template's shared sound clips, set on Main in the scene.
 */
using System;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.Audio
{
    [Serializable]
    public class AudioClips
    {
        public AudioClip GameOver;
    }
}
