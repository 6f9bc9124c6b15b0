/*
 * Holds the sound settings for placing an article and hands them out unchanged. GetPlaceAudioClips
 * returns the serialized list itself, so a caller that edits it edits the component's data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Article
{
    public class ArticleSounds : MonoBehaviour
    {
        [SerializeField] private Vector2 placePitchRange;
        [SerializeField] private float placeVolume;
        [SerializeField] private List<AudioClip> placeAudioClips;

        public Vector2 GetPlacePitchRange()
        {
            return placePitchRange;
        }

        public float GetPlaceVolume()
        {
            return placeVolume;
        }

        public List<AudioClip> GetPlaceAudioClips()
        {
            return placeAudioClips;
        }
    }
}
