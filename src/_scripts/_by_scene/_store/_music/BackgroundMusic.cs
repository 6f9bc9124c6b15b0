/*
 * Plays background music that follows the store's daily phases: morning before opening, working
 * while the entry sign is open, evening after the day ends, and end of day while the end-of-day
 * dialog is shown. Each frame the phases are checked in that order, and the first one that applies
 * and differs from the current state switches the music. A switch cancels any running coroutine,
 * fades the current track out, and starts an endless loop that plays random clips for the new
 * phase with pauses between them.
 */
using System.Collections;
using System.Collections.Generic;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._music;
using _scripts._by_scene._store._time;
using _scripts._sub_brand;
using Bewildered;
using Produktivkeller.SimpleCoroutines;
using JaldaLor.ShopSimulatorModding.Background_Music;
using UnityEngine;
using Zenject;
using Time = _scripts._by_scene._store._time.Time;

namespace _scripts._by_scene._store._music
{
    public class BackgroundMusic : MonoBehaviourInStore
    {
        private enum BackgroundMusicState
        {
            None,
            Morning,
            Working,
            Evening,
            EndOfDay
        }

        [SerializeField] private UDictionary<SubBrand, MusicClips> musicClipsBySubBrandFallback;
        
        [Inject] private _scripts._by_scene._store._end_of_day._end_of_day_screen.EndOfDayDialog _endOfDayDialog;
        
        private BackgroundMusicState _backgroundMusicState;
        private AudioSource _audioSource;
        private MusicClips _musicClips;
        private MusicClip _musicClip;

        protected override void OnInitializeInStore()
        {
            _audioSource = GetComponent<AudioSource>();

            // Clips come from the content provider; the serialized per-sub-brand set is used when
            // the provider returns null.
            _musicClips = contentProvider.GetMusicClips() ??
                          (musicClipsBySubBrandFallback[SubBrandProvider.SubBrand]);
        }

        protected override void OnUpdate()
        {
            if (!IsReady()) return;

            // The early returns allow at most one state change per frame.
            if (_backgroundMusicState != BackgroundMusicState.Morning && IsMorning())
            {
                StartMorning();
                return;
            }

            if (_backgroundMusicState != BackgroundMusicState.Working && IsWorking())
            {
                StartWorking();
                return;
            }

            if (_backgroundMusicState != BackgroundMusicState.Evening && IsEvening())
            {
                StartEvening();
                return;
            }

            if (_backgroundMusicState != BackgroundMusicState.EndOfDay && IsEndOfDay())
            {
                StartEndOfDay();
            }
        }

        private bool IsMorning()
        {
            // Morning also requires the end-of-day dialog to exist and be hidden.
            return (!Time.Instance.HasReachedEndOfDay() && !EntrySign.Instance.IsCurrentlyOpen() && _endOfDayDialog && _endOfDayDialog.IsHidden());
        }

        private bool IsWorking()
        {
            return (!Time.Instance.HasReachedEndOfDay() && EntrySign.Instance.IsCurrentlyOpen());
        }

        private bool IsEvening()
        {
            return Time.Instance.HasReachedEndOfDay() && (!_endOfDayDialog || _endOfDayDialog.IsHidden());
        }

        private bool IsEndOfDay()
        {
            return (!_endOfDayDialog.IsHidden());
        }

        private bool IsReady()
        {
            return (IsInitialized() && Time.Instance && EntrySign.Instance);
        }

        public void StartMorning()
        {
            _backgroundMusicState = BackgroundMusicState.Morning;
            // Stopping every coroutine ends both any fade in progress and the previous play loop
            // before the new state starts.
            StopAllCoroutines();
            StartCoroutine(StartNewState());
        }

        public void StartWorking()
        {
            _backgroundMusicState = BackgroundMusicState.Working;
            StopAllCoroutines();
            StartCoroutine(StartNewState());
        }

        public void StartEvening()
        {
            _backgroundMusicState = BackgroundMusicState.Evening;
            StopAllCoroutines();
            StartCoroutine(StartNewState());
        }

        public void StartEndOfDay()
        {
            _backgroundMusicState = BackgroundMusicState.EndOfDay;
            StopAllCoroutines();
            StartCoroutine(StartNewState());
        }

        private IEnumerator StartNewState()
        {
            var start = _audioSource.volume;
            // The fade time is scaled by how loud the source is relative to the clip's own volume.
            // With a 2 s fade-out and a clip of volume 1 playing at 0.6, the fade takes 1.2 s.
            // With no clip yet, the divisor is 1.
            yield return Coroutines.AsynchronousLerpValue(SetVolume, start, 0f, _musicClips.GetFadeOutDuration()*(start/ (_musicClip?.volume ?? 1f)),
                MappingFunctionType.SmootherStep);
            if (_backgroundMusicState == BackgroundMusicState.Evening)
            {
                // Evening adds six seconds of silence before the first clip.
                yield return new WaitForSeconds(6);
            }

            while (true)
            {
                _musicClip = GetRandomClip();
                _audioSource.clip = _musicClip.audioClip;
                // Tracks play at 60% of the clip's configured volume.
                _audioSource.volume = _musicClip.volume * 0.6f;
                _audioSource.Play();

                while (_audioSource.isPlaying)
                {
                    // Polls once a second, so the pause after a track can begin up to a second
                    // late.
                    yield return new WaitForSeconds(1f);
                }

                // The pause length is drawn between the x and y of the configured range.
                yield return new WaitForSeconds(Random.Range(_musicClips.GetDurationBetweenMusic().x,
                    _musicClips.GetDurationBetweenMusic().y));
            }
        }

        private MusicClip GetRandomClip()
        {
            var list = new List<MusicClip>();

            if (_backgroundMusicState == BackgroundMusicState.Morning)
            {
                list = _musicClips.GetMorningMusicClips();
            }
            else if (_backgroundMusicState == BackgroundMusicState.Working)
            {
                list = _musicClips.GetWorkingMusicClips();
            }
            else if (_backgroundMusicState == BackgroundMusicState.Evening)
            {
                list = _musicClips.GetEveningMusicClips();
            }
            else if (_backgroundMusicState == BackgroundMusicState.EndOfDay)
            {
                list = new List<MusicClip>()
                {
                    _musicClips.GetEndOfDayMusicClip()
                };
            }

            // The selected list needs at least one entry. The integer Random.Range excludes its
            // upper bound, so the index runs from 0 to Count-1.
            var musicClip = list[Random.Range(0, list.Count)];

            // With more than one candidate, draws again until the clip differs from the one just
            // played.
            while (list.Count > 1 && musicClip.audioClip == _audioSource.clip)
            {
                musicClip = list[Random.Range(0, list.Count)];
            }

            return musicClip;
        }

        private void SetVolume(float volume)
        {
            // Guards the fade callback against the audio source having been destroyed.
            if (!_audioSource) return;

            _audioSource.volume = volume;
        }
    }
}
