/*
 * Adds an AmbientAudioLoopInStore next to every active AmbientAudioLoop in the loaded scenes. Each
 * call adds one more of these components per match.
 */
using JaldaLor.ShopSimulatorModding.Audio;
using Unity.VisualScripting;
using UnityEngine;

namespace _scripts._by_scene._store._audio
{
    public abstract class SetUpAmbientAudioLoopForContent
    {
        public static void ApplyOnFindObjectOfType()
        {
            foreach (AmbientAudioLoop ambientAudioLoop in Object.FindObjectsOfType<AmbientAudioLoop>())
            {
                ambientAudioLoop.AddComponent<AmbientAudioLoopInStore>();
            }
        }
    }
}
