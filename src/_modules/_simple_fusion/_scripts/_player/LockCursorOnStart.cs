using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    /// <summary>
    ///     Copied from Fusion Samples, since Script exectuion order can't be set on a specific Scene
    /// </summary>
    public class LockCursorOnStart : MonoBehaviour
    {
        [Inject] private InputService _inputService;

        private void Start()
        {
            // Locks input once the scene starts, as well as the cursor lock the splash screen
            // applies.
            _inputService.Lock();
        }
    }
}
