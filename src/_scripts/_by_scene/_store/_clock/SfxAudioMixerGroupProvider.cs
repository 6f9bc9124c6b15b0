/*
 * Exposes an audio mixer group set in the inspector, which ClockInStore uses as the output for
 * tick sounds.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace _scripts._by_scene._store._clock;

public class SfxAudioMixerGroupProvider : MonoBehaviour
{
    [SerializeField]
    private AudioMixerGroup audioMixerGroup;

    public AudioMixerGroup GetAudioMixerGroup()
    {
        return audioMixerGroup;
    }
}
