/*
 * Shows on a sign whether the store is open by polling the entry sign's state. When the state
 * flips, any running pulse is stopped, a new scale pulse starts, the localized open or closed text
 * is set and an open or close sound plays. A missing entry sign, or one without a network object,
 * counts as closed.
 */
using System.Collections;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._entry_sign;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._store._open_indicator
{
    [NetworkBehaviourWeaved(0)]
    public class OpenIndicator : NetworkBehaviourInStore, ILocalized
    {
        [SerializeField] private TMP_Text text;
        [SerializeField] private float pulseMaximumScale;

        /// <summary>
        /// The last state shown; the two flags record which states have been seen since
        /// initialization.
        /// </summary>
        private bool _lastState;
        private bool _wasOpenOnce;
        private bool _wasClosedOnce;

        protected override void OnInitializeInStore()
        {
            _lastState = EntrySign.Instance && EntrySign.Instance.Object && EntrySign.Instance.IsOpen;
            UpdateText();
            // Exactly one flag is set here, matching the starting state.
            if (_lastState)
            {
                _wasOpenOnce = true;
            }

            if (!_lastState)
            {
                _wasClosedOnce = true;
            }
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }

        protected override void OnUpdate()
        {
            bool newState = EntrySign.Instance && EntrySign.Instance.Object && EntrySign.Instance.IsOpen;
            if (newState == _lastState)
            {
                return;
            }

            // Stopping first means a cut-short pulse restarts from its current scale instead of
            // two lerps running at once.
            StopAllCoroutines();
            StartCoroutine(Pulse());
            _lastState = newState;
            UpdateText();

            // Because the starting state is already marked as seen, the first change passes its
            // check: starting closed, opening plays Open and then closing plays Close.
            if (_lastState && _wasClosedOnce)
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Open Indicator/Open", true);
            }

            if (!_lastState && _wasOpenOnce)
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Open Indicator/Close", true);
            }

            if (_lastState && !_wasOpenOnce)
            {
                _wasOpenOnce = true;
            }

            if (!_lastState && !_wasClosedOnce)
            {
                _wasClosedOnce = true;
            }
        }

        private IEnumerator Pulse()
        {
            // Grows from the current x scale to pulseMaximumScale over 0.15 s, then shrinks back
            // to 1 over another 0.15 s; z stays at 1.
            yield return Coroutines.AsynchronousLerpValue(SetScale, transform.localScale.x,
                pulseMaximumScale, 0.15f, MappingFunctionType.InQuad);
            yield return Coroutines.AsynchronousLerpValue(SetScale, transform.localScale.x, 1.0f,
                0.15f, MappingFunctionType.OutQuad);
        }

        private void SetScale(float scale)
        {
            transform.localScale = new Vector3(scale, scale, 1);
        }

        private void UpdateText()
        {
            text.text = SingletonMonoBehaviour<LocalizationService>.Instance.ResolveLocalizationKey(_lastState
                ? "entry-sign.open"
                : "entry-sign.closed");
        }
    }
}
