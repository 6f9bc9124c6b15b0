/*
 * Holds the clock's hour and minute pointer objects and its tick sounds; turning the pointers and
 * playing ticks is not done here. The tick getter returns the stored list itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Clock
{
    public class Clock : MonoBehaviour
    {
        [SerializeField] private GameObject hourPointer;
        [SerializeField] private GameObject minutesPointer;
        [SerializeField] private List<AudioClip> tickAudioClips;

        public GameObject GetHourPointer()
        {
            return hourPointer;
        }

        public GameObject GetMinutesPointer()
        {
            return minutesPointer;
        }

        public List<AudioClip> GetTickAudioClips()
        {
            return tickAudioClips;
        }
    }
}
