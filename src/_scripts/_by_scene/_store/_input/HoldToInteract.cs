/*
 * Runs a hold-to-confirm ring. Once Enable registers a callback, pressing interact waits 0.3
 * seconds, fills the ProceduralImage from 0 to 1 over the rest of the duration, invokes the
 * callback, then disables itself. Releasing the button, or having no callback, resets the ring to
 * empty.
 */
using System;
using System.Collections;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using UnityEngine;
using UnityEngine.UI.ProceduralImage;
using Zenject;
using Action = System.Action;

namespace _scripts._by_scene._store._input
{
    public class HoldToInteract : MonoBehaviour
    {
        [Inject] private InputService _inputService;

        private ProceduralImage _proceduralImage;

        private Action _callbackOnSuccess;
        private float _duration;

        private void Start()
        {
            _proceduralImage = GetComponent<ProceduralImage>();
        }

        private void Update()
        {
            if (_inputService.GetButtonUp(RewiredConsts.Action.UiInteract) || _callbackOnSuccess == null)
            {
                StopAllCoroutines();
                _proceduralImage.fillAmount = 0f;
                return;
            }

            if (_proceduralImage.fillAmount == 0f && _inputService.GetButtonDown(RewiredConsts.Action.UiInteract))
            {
                StartCoroutine(FillCircle());
            }
        }

        private IEnumerator FillCircle()
        {
            yield return new WaitForSeconds(0.3f);
            // The fill time is the duration minus the 0.3 s delay, so the default of 1 s gives a
            // 0.7 s animation.
            yield return Coroutines.AsynchronousLerpValue(SetFillAmount, 0f, 1f, _duration - 0.3f);
            _callbackOnSuccess?.Invoke();
            Disable(_callbackOnSuccess);
        }

        private void SetFillAmount(float value)
        {
            _proceduralImage.fillAmount = value;
        }

        public void Enable(Action callbackOnSuccess, float duration = 1f)
        {
            _callbackOnSuccess = callbackOnSuccess;
            _duration = duration;
        }

        public void Disable(Action callbackSetOnEnable)
        {
            // Only the caller whose callback is currently registered can clear it, so a stale
            // Disable does not cancel a newer Enable.
            if (_callbackOnSuccess != callbackSetOnEnable)
            {
                return;
            }

            StopAllCoroutines();
            _proceduralImage.fillAmount = 0f;
            _callbackOnSuccess = null;
        }
    }
}
