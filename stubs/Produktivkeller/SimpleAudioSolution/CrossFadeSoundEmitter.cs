// Stand-in for Produktivkeller.SimpleAudioSolution (outside library): fades between a list of sounds.
// Audio output is a device: only which sound plays (-1: none) is held.
using System.Collections.Generic;
using Produktivkeller.SimpleLogging;
using UnityEngine;

namespace Produktivkeller.SimpleAudioSolution.Emitter
{
    public class CrossFadeSoundEmitter : MonoBehaviour
    {
        [SerializeField] private List<string> keys = new List<string>();

        public int CurrentIndex { get; private set; } = -1;

        public void CrossFadeTo(int index, float fadeOutDuration, float fadeInDuration)
        {
            CurrentIndex = index >= 0 && index < keys.Count ? index : -1;
            ConsoleLog.Write("DEBUG", "CrossFadeSoundEmitter", CurrentIndex < 0 ? "fade out" : "fade to " + keys[CurrentIndex]);
        }
    }
}
