/*
 * A selectable card that shows one Scenario. Apply stores the scenario, toggles the coming-soon
 * overlay, sets the thumbnail and fills the texts, which are filled again whenever the language
 * changes. Selecting the card pushes its thumbnail to the shared ScenarioThumbnail and plays an
 * optional sound. Invoking it, by submit or mouse click, publishes the scenario in the static
 * Scenario property and records its id, content source and resolved name through Persistence. It
 * then swaps the "Scenario Selection" scene for "Shop Configuration" behind the loading screen.
 * Until Apply has run, the card is not selectable and every handler returns early.
 */
using System.Collections.Generic;
using _scripts._save_system;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Select;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._scenario_selection
{
    public class ScenarioCard : Selectable, ILocalized
    {
        /// <summary>
        /// Static, so it holds the last confirmed scenario across all cards, and it stays readable
        /// after this scene has been unloaded.
        /// </summary>
        public static Scenario Scenario { get; private set; }

        [SerializeField] private TMP_Text textName;
        [SerializeField] private TMP_Text textDescription;
        [SerializeField] private TMP_Text textCredits;
        [SerializeField] private TMP_Text textPlayTime;
        [SerializeField] private GameObject comingSoonOverlay;
        [SerializeField] private string selectSound;
        [SerializeField] private string confirmSound;
        [SerializeField] private RawImage thumbnail;

        [Inject] private ScenarioThumbnail _scenarioThumbnail;
        [Inject] private Persistence _persistence;

        private Scenario _scenario;

        public void Apply(Scenario scenario)
        {
            _scenario = scenario;

            comingSoonOverlay.SetActive(_scenario.IsComingSoon());
            thumbnail.texture = scenario.GetThumbnail();
            
            UpdateTexts();
        }

        /// <summary>
        /// A card without a scenario is never selectable, even if the base class would allow it.
        /// </summary>
        public override bool IsSelectable()
        {
            if (!base.IsSelectable())
            {
                return false;
            }

            return _scenario != null;
        }

        public void OnLanguageHasChanged()
        {
            UpdateTexts();
        }

        private void UpdateTexts()
        {
            if (_scenario == null)
            {
                return;
            }

            textName.text = _scenario.ResolveName();
            textDescription.text = _scenario.ResolveDescription();
            textCredits.text = _scenario.ResolveCredits();
            textPlayTime.text = _scenario.GetExpectedPlayTime();
        }

        protected override void OnSelect()
        {
            if (_scenario == null)
            {
                return;
            }

            _scenarioThumbnail.Apply(_scenario.GetThumbnail());

            if (!string.IsNullOrWhiteSpace(selectSound))
            {
                SoundAccess.GetInstance().PlayOneShot2D(selectSound);
            }
        }

        /// <summary>
        /// Immediate selection updates the thumbnail but plays no sound, unlike OnSelect.
        /// </summary>
        protected override void OnSelectImmediate()
        {
            if (_scenario == null)
            {
                return;
            }
            
            _scenarioThumbnail.Apply(_scenario.GetThumbnail());
        }

        public void OnMouseClick()
        {
            OnInvoke();
        }

        protected override void OnInvoke()
        {
            // Coming-soon cards can still be selected and previewed, but they can never be
            // confirmed.
            if (_scenario == null || _scenario.IsComingSoon())
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(confirmSound))
            {
                SoundAccess.GetInstance().PlayOneShot2D(confirmSound);
            }

            Scenario = _scenario;

            var scenarioId = _scenario.GetScenarioId();
            var contentSource = _scenario.GetContentSource();

            // The name is resolved in the current language at the moment of confirmation, so the
            // stored name stays fixed to that language.
            _persistence.SetScenario(scenarioId, contentSource, _scenario.ResolveName());

            LoadingScreen.Instance.FadeInAndUnloadAndLoad(new List<string>() {"Scenario Selection"},
                new List<string>() {"Shop Configuration"});
        }
    }
}
