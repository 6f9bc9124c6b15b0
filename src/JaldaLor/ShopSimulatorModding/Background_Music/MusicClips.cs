/*
 * An asset holding the background music setup: clip lists for morning, working hours and evening,
 * a single end-of-day clip, a fade-out time and the range of silence between pieces. It only
 * stores these values; choosing and playing clips is not done in this class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Background_Music
{
    public class MusicClips : ScriptableObject
    {
        // Seconds of silence between two pieces, chosen between x and y.
        [SerializeField] private Vector2 durationBetweenMusic;
        [SerializeField] private float fadeOutDuration;
        [SerializeField] private List<MusicClip> morningMusicClips;
        [SerializeField] private List<MusicClip> workingMusicClips;
        [SerializeField] private List<MusicClip> eveningMusicClips;
        [SerializeField] private MusicClip endOfDayMusicClip;

        public Vector2 GetDurationBetweenMusic()
        {
            return durationBetweenMusic;
        }

        public float GetFadeOutDuration()
        {
            return fadeOutDuration;
        }

        /// <summary>
        /// The list getters return the serialized lists themselves, not copies, so edits change the
        /// asset.
        /// </summary>
        public List<MusicClip> GetMorningMusicClips()
        {
            return morningMusicClips;
        }

        public List<MusicClip> GetWorkingMusicClips()
        {
            return workingMusicClips;
        }

        public List<MusicClip> GetEveningMusicClips()
        {
            return eveningMusicClips;
        }

        /// <summary>
        /// A single clip, not a list, so there is nothing to pick between.
        /// </summary>
        public MusicClip GetEndOfDayMusicClip()
        {
            return endOfDayMusicClip;
        }
    }
}
