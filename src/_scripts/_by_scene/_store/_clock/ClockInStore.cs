/*
 * Turns the hands of a scene clock to match the shared store time and plays a quiet tick each time
 * the shown minute changes. On store initialization it caches the Clock component and adds a 3D
 * AudioSource routed to the injected SFX mixer group. Each update then reads Time.Instance and
 * sets the hands' local z rotation. Updates do nothing until both the Clock and a spawned time
 * object exist.
 */
using _scripts._by_scene._store._common;
using Time = _scripts._by_scene._store._time.Time;
using ModestTree;
using JaldaLor.ShopSimulatorModding.Clock;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace _scripts._by_scene._store._clock;

public class ClockInStore : MonoBehaviourInStore
{
    [Inject]
    private SfxAudioMixerGroupProvider sfxAudioMixerGroupProvider;
    
    private Clock _clock;
    
    private AudioSource _audioSource;

    /// <summary>
    /// Starts at 0, so at any other start minute the first update counts as a change;
    /// _ignoredFirstTick swallows that one so loading does not tick.
    /// </summary>
    private int _lastMinuteSeen;
    
    private bool _ignoredFirstTick;

    protected override void OnInitializeInStore()
    {
        _clock = GetComponent<Clock>();
        
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.outputAudioMixerGroup = sfxAudioMixerGroupProvider.GetAudioMixerGroup();
        // Fully 3D with linear rolloff to 2 units, so the tick is heard only close to the clock.
        _audioSource.spatialBlend = 1f;
        _audioSource.maxDistance = 2f;
        _audioSource.rolloffMode = AudioRolloffMode.Linear;
    }

    protected override void OnUpdate()
    {
        if (!_clock)
        {
            return;
        }

        if (!Time.Instance || !Time.Instance.Object)
        {
            return;
        }
        
        var hourPointer = _clock.GetHourPointer();
        var minutesPointer = _clock.GetMinutesPointer();
        var tickAudioClips = _clock.GetTickAudioClips();

        if (hourPointer)
        {
            var angles = hourPointer.transform.localEulerAngles;
            // The hand snaps per whole hour with no minute share, e.g. hour 15 gives 3 and 90
            // degrees.
            var hour = Time.Instance.Hour % 12;

            angles.z = hour * 30f;
            
            hourPointer.transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
        }

        if (minutesPointer != null)
        {
            var angles = minutesPointer.transform.localEulerAngles;
            
            // For example 605 minutes gives 5, which sets the minute hand to 30 degrees below.
            var minutes = (int)(Time.Instance.MinutesSinceMidnight % 60);

            if (minutes != _lastMinuteSeen && !tickAudioClips.IsEmpty())
            {
                if (!_ignoredFirstTick)
                {
                    _ignoredFirstTick = true;
                }
                else
                {
                    // Only the first clip is ever played.
                    var tickAudioClip = tickAudioClips[0];
                    _audioSource.PlayOneShot(tickAudioClip, 0.1f);
                }
            }
            
            // Updated even when there are no clips, so the next change is measured against the
            // latest minute.
            _lastMinuteSeen = minutes;

            angles.z = minutes * 6f;
            
            minutesPointer.transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
        }
    }
}
