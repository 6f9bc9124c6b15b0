/*
 * On Start, shows the cursor and unlocks it through the injected InputService.
 */
using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;

namespace _scripts._input
{
    public class MakeCursorVisibleAndUnlockedOnStart : MonoBehaviour
    {
        [Inject] private InputService _inputService;

        private void Start()
        {
            _inputService.ShowCursor();
            _inputService.Unlock();
        }
    }
}
