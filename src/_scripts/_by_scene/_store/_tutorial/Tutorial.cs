/*
 * Plays a tutorial panel's reveal. It waits for the panel to become fully visible, types out the
 * description, fades in the steps and their arrows one after another with pauses, and ends with
 * applause and fanfare sounds. Each Advance call cuts short the pause that is running. While the
 * sequence runs, CanAdvance reports true, which keeps the dialog from closing. OnClose stops
 * everything and hides the panel at once.
 */
using System.Collections;
using System.Collections.Generic;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;

namespace _scripts._by_scene._store._tutorial;

public class Tutorial : SimpleUiElement, ITutorialStep
{
    public TutorialId tutorialId;
    
    /// <summary>
    /// Seconds of frame time the sequence waits for the panel to become fully visible before it
    /// logs a warning and gives up.
    /// </summary>
    private const float VISIBILITY_TIMEOUT = 3f;
    private const float STEP_DELAY = 2f;
    private const float ARROW_DELAY = 0.35f;
    private const float APPLAUSE_DELAY = 0.3f;
    private const float FANFARE_DELAY = 0.5f;
    private const string APPLAUSE_SOUND = "/SFX/Shop/Tutorial/Tutorial Complete Applause";
    private const string FANFARE_SOUND = "/SFX/Shop/Tutorial/Tutorial Complete Fanfare";
    
    private List<TutorialStep> tutorialSteps;
    private List<TutorialStepArrow> tutorialStepArrows;
    private TutorialDescription tutorialDescription;
    private bool _isInAnimation;
    private bool _wantsToAdvance;

    private void Awake()
    {
        // Children are collected including inactive ones, in hierarchy order, and step i is paired
        // with arrow i by that order.
        tutorialSteps = new List<TutorialStep>(GetComponentsInChildren<TutorialStep>(true));
        tutorialStepArrows = new List<TutorialStepArrow>(GetComponentsInChildren<TutorialStepArrow>(true));
        tutorialDescription = GetComponentInChildren<TutorialDescription>(true);
    }
    
    public void OnClose()
    {
        StopAllCoroutines();
        tutorialDescription.Stop();
        HideImmediate();
    }

    public void FadeInStepsWhenVisible()
    {
        StartCoroutine(TutorialSequence());
    }

    private IEnumerator TutorialSequence()
    {
        _isInAnimation = true;
        
        float elapsedTime = 0f;
        
        while (!IsCompletelyVisible() && elapsedTime < VISIBILITY_TIMEOUT)
        {
            elapsedTime += Time.deltaTime;
            yield return null; 
        }

        if (!IsCompletelyVisible())
        {
            SLog.Warn($"Tutorial did not become visible within [{VISIBILITY_TIMEOUT}] seconds.");
            yield break;
        }
        
        // The description's typewriter runs inside this coroutine, so StopAllCoroutines in OnClose
        // halts it too. An Advance made while it types also leaves this component's flag set,
        // which cuts short the first step delay.
        yield return tutorialDescription.FadeIn();

        int stepCount = tutorialSteps.Count;
        int arrowCount = tutorialStepArrows.Count;

        // Example with 3 steps and 2 arrows: step 0, arrow 0, step 1, arrow 1, step 2, each shown
        // after its delay. That is about 2.35 seconds per step and arrow pair when nothing is
        // skipped.
        for (var i = 0; i < stepCount; i++)
        {
            yield return DelayThatCanBeSkipped(STEP_DELAY);
            tutorialSteps[i].FadeIn();
            
            // Fade in the corresponding arrow if within bounds.
            if (i >= arrowCount)
            {
                continue;
            }
            yield return DelayThatCanBeSkipped(ARROW_DELAY);
            tutorialStepArrows[i].FadeIn();
        }
        
        // Play completion sounds
        yield return DelayThatCanBeSkipped(APPLAUSE_DELAY);
        SoundAccess.GetInstance().PlayOneShot2D(APPLAUSE_SOUND, true);
        yield return DelayThatCanBeSkipped(FANFARE_DELAY);
        SoundAccess.GetInstance().PlayOneShot2D(FANFARE_SOUND, true);
        
        _isInAnimation = false;
    }

    /// <summary>
    /// Waits until duration has passed in game time, or ends early and consumes the pending
    /// request, so one Tab press skips one delay only.
    /// </summary>
    private IEnumerator DelayThatCanBeSkipped(float duration)
    {
        float startTime = Time.time;
        while (Time.time < startTime + duration)
        {
            if (_wantsToAdvance)
            {
                _wantsToAdvance = false;
                yield break;
            }
            
            yield return null; // Wait for the next frame
        }
    }

    public void Advance()
    {
        if (!_isInAnimation)
        {
            return;
        }
        
        _wantsToAdvance = true;
    }

    public bool CanAdvance()
    {
        return _isInAnimation;
    }
}
