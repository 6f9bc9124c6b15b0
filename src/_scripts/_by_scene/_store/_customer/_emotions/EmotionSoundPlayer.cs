/*
 * Plays a positional customer voice sound for an emotion, picked by the customer's gender and the
 * emotion.
 */
using Produktivkeller.SimpleAudioSolution.Access;
using JaldaLor.ShopSimulatorModding.Customer;
using UnityEngine;

namespace _scripts._by_scene._store._customer._emotions
{
    public class EmotionSoundPlayer : MonoBehaviour
    {
        private Customer _customer;

        private bool _isInitialized;

        private void InitializeIfNecessary()
        {
            if (_isInitialized)
                return;

            // The true argument also searches inactive children; the result is cached even when
            // none is found.
            _customer = GetComponentInChildren<Customer>(true);
            _isInitialized = true;
        }

        public void Play(Emotion emotion)
        {
            // None returns before the customer lookup, so it costs nothing.
            if (emotion == Emotion.None)
                return;

            InitializeIfNecessary();

            var soundPath = GetSoundPath(_customer.GetIsMale(), emotion);

            // Emotions without a path give an empty string and play nothing.
            if (!string.IsNullOrEmpty(soundPath))
                SoundAccess.GetInstance()
                    .PlayOneShot(soundPath, position: _customer.transform.position, useSpatialBlend: true);
        }

        private string GetSoundPath(bool isMale, Emotion emotion)
        {
            var emotionSpecific = isMale ? "Male" : "Female";

            // For example a female customer with TooExpensive gives /SFX/Shop/Customer/Female/Too
            // Expensive.
            switch (emotion)
            {
                case Emotion.Happy: return $"/SFX/Shop/Customer/{emotionSpecific}/Happy";
                case Emotion.Sad: return $"/SFX/Shop/Customer/{emotionSpecific}/Sad";
                case Emotion.Sleepy: return $"/SFX/Shop/Customer/{emotionSpecific}/Sleepy";
                case Emotion.TooExpensive:
                    return $"/SFX/Shop/Customer/{emotionSpecific}/Too Expensive";
                default: return string.Empty;
            }
        }
    }
}
