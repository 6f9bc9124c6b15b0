/*
 * Holds one guidance step that never changes after construction: the pointer context to show, the
 * delay passed to QuestGuidance, and the check that reports when the step is done.
 */
using System;
using _scripts._by_scene._store._quest._pointers;

namespace _scripts._by_scene._store._quest._quest_guidance
{
    public class QuestGuidanceStep
    {
        public PointerContext TargetContext { get; }
        public float DelayBeforePointer { get; }
        public Func<bool> IsStepComplete { get; }

        public QuestGuidanceStep(PointerContext targetContext, float delayBeforePointer, Func<bool> isStepComplete)
        {
            TargetContext = targetContext;
            DelayBeforePointer = delayBeforePointer;
            IsStepComplete = isStepComplete;
        }
    }
}
