/*
 * Plays the queue's one-shot 2D sound effects by event path.
 */
using Produktivkeller.SimpleAudioSolution.Access;
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._store._emoji_queue
{
    public class EmojiQueueSoundPlayer
    {
        public void PlayDropSound()
        {
            SoundAccess.GetInstance()
                .PlayOneShot2D("/SFX/Shop/Emoji Queue/Drop");
        }

        public void PlayImpactSound(GameObject emoji)
        {
            // Picks the impact sound from the object's lowercased text: text containing package
            // wins over loan, and anything else gets the generic impact. Objects without a
            // TMP_Text play no impact sound.
            var text = emoji.GetComponent<TMP_Text>();

            if (text == null)
                return;
            
            var loweredcaseText = text.text.ToLower();
            string pathToSound;

            if (loweredcaseText.Contains("package"))
                pathToSound = "/SFX/Shop/Emoji Queue/Impact Package";
            else if (loweredcaseText.Contains("loan"))
                pathToSound = "/SFX/Shop/Emoji Queue/Impact Loan";
            else
                pathToSound = "/SFX/Shop/Emoji Queue/Impact";

            SoundAccess.GetInstance().PlayOneShot2D(pathToSound);
        }

        public void PlayRemoveSound()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Emoji Queue/Remove");
        }
    }
}
