/*
 * Plays a one-shot placement sound for an article at a world position. The sound plays on a
 * temporary GameObject parented under this singleton and routed to the serialized mixer group. The
 * object destroys itself once the clip has had time to finish.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleCodePatterns.Singleton;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;
using UnityEngine.Audio;

namespace _scripts._by_scene._store._audio
{
    public class SoundAccessForModding : SingletonMonoBehaviour<SoundAccessForModding>
    {
        [SerializeField]
        private AudioMixerGroup audioMixerGroup;
        
        public void PlayOneShotForPlacing(ArticleSounds articleSounds, Vector3 position)
        {
            GameObject audioObject = new ("One Shot - Article Sounds");
            
            audioObject.transform.SetParent(transform);
            audioObject.transform.position = position;

            AudioSource audioSource = audioObject.AddComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = audioMixerGroup;
            // Picks the pitch uniformly between the x and y of the article's place pitch range.
            audioSource.pitch = Random.Range(articleSounds.GetPlacePitchRange().x, articleSounds.GetPlacePitchRange().y);
            audioSource.volume = articleSounds.GetPlaceVolume();
            
            List<AudioClip> audioClips = articleSounds.GetPlaceAudioClips();
            // The integer overload of Random.Range excludes its upper bound, so any index from 0
            // to Count − 1 can be chosen. An empty clip list throws here.
            audioSource.clip = audioClips[Random.Range(0, audioClips.Count)];
            audioSource.Play();
            
            // Destroys the temporary object half a second after the clip's nominal length.
            Destroy(audioObject, audioSource.clip.length + 0.5f);
        }

        protected override bool ShouldDestroyOnLoad()
        {
            return true;
        }
    }
}
