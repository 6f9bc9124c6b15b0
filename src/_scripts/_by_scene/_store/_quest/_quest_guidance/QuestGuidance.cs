/*
 * Tracks progress through an ordered list of guidance steps together with a timer since the last
 * action. UpdateTime feeds the timer, and ShouldShowPointer compares it with the current step's
 * delay. AdvanceIfComplete moves forward when the current step is done and falls back to an
 * earlier step that is no longer complete, resetting the timer in both cases.
 */
using System.Collections.Generic;

namespace _scripts._by_scene._store._quest._quest_guidance
{
    /// <summary>
    /// Handles a quest guidance of all <see cref="QuestGuidanceStep"/> of the current <see cref="Quests"/>.
    /// </summary>
    public class QuestGuidance
    {
        /// <summary>
        /// The list passed to the constructor is stored as is, so the index refers to that same
        /// list.
        /// </summary>
        private readonly List<QuestGuidanceStep> _steps;
        private int _currentStepIndex;
        private float _timeSinceLastAction;

        public QuestGuidance(List<QuestGuidanceStep> steps)
        {
            _steps = steps;
            _currentStepIndex = 0;
            _timeSinceLastAction = 0f;
        }

        /// <summary>
        /// Returns the current <see cref="QuestGuidanceStep"/>. 
        /// <remarks>Can be null if all steps are completed.</remarks>
        /// </summary>
        public QuestGuidanceStep GetCurrentStep()
        {
            if (_currentStepIndex >= _steps.Count) return null;
            return _steps[_currentStepIndex];
        }

        public void UpdateTime(float deltaTime)
        {
            _timeSinceLastAction += deltaTime;
        }

        public bool ShouldShowPointer()
        {
            return _timeSinceLastAction >= GetCurrentStep().DelayBeforePointer;
        }

        /// <summary>
        /// Returns true only when moving forward. Otherwise it scans backward and returns to the
        /// nearest earlier step that is no longer complete; for example, at step 2 with step 1 now
        /// incomplete, the index becomes 1. Past the end there is no current step, so only the
        /// backward scan runs.
        /// </summary>
        public bool AdvanceIfComplete()
        {
            if (GetCurrentStep()?.IsStepComplete() ?? false)
            {
                _currentStepIndex++;
                _timeSinceLastAction = 0f;
                return true;
            }
            
            for (int i = _currentStepIndex - 1; i >= 0; i--)
            {
                if (_steps[i].IsStepComplete()) continue;
                _currentStepIndex = i;
                _timeSinceLastAction = 0f;
                return false;
            }
            
            return false;
        }

        public bool IsComplete => _currentStepIndex >= _steps.Count;
        
        public void ResetTimeSinceLastAction()
        {
            _timeSinceLastAction = 0f;
        }
    }
}
