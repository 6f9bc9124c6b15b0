/*
 * Holds the RawImage that shows a scenario thumbnail; Reset puts the configured default texture
 * back.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace _scripts._by_scene._scenario_selection
{
    public class ScenarioThumbnail : MonoBehaviour
    {
        [SerializeField] private RawImage rawImage;
        [SerializeField] private Texture2D defaultTexture2D;

        public void Reset()
        {
            rawImage.texture = defaultTexture2D;
        }

        public void Apply(Texture2D texture2D)
        {
            
        }
    }
}
