/*
 * One audio clip with its own volume, serialized inline inside MusicClips.
 */
using System;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Background_Music
{
    [Serializable]
    public class MusicClip
    {
        public AudioClip audioClip;
        public float volume;
    }
}
