using Bewildered;
using UnityEngine;

namespace _porting._scripts._responsive_design
{
    /// <summary>
    /// Applies a per-platform uniform X/Y scale at Start from an inspector dictionary. Platforms
    /// without an entry keep their existing scale.
    /// </summary>
    public class ScaleOnPlatform : MonoBehaviour
    {
        [SerializeField] private UDictionary<RuntimePlatform, float> scaleByRuntimePlatform;

        private void Start()
        {
            if (!scaleByRuntimePlatform.ContainsKey(Application.platform))
            {
                return;
            }
            
            var scale = scaleByRuntimePlatform[Application.platform];
            // Z is always set to 1. An entry of 0.8 gives a local scale of (0.8, 0.8, 1).
            transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
