/*
 * On Start, sets the required SoundEmitter's key to the event mapped for the current sub brand and
 * then plays it; the key has to be assigned before Play.
 */
using Bewildered;
using Produktivkeller.SimpleAudioSolution.Emitter;
using UnityEngine;

namespace _scripts._sub_brand
{
    [RequireComponent(typeof(SoundEmitter))]
    public class SoundEmitterForSubBrand : MonoBehaviour
    {
        [SerializeField] private UDictionary<SubBrand, string> soundEventKeyBySubBrand;
        
        private void Start()
        {
            var emitter = GetComponent<SoundEmitter>();
            emitter.key = soundEventKeyBySubBrand[SubBrandProvider.SubBrand];
            emitter.Play();
        }
    }
}
