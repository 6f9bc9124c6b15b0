/*
 * Fades a single tutorial step in, playing its configured fade-in sound and running a linear alpha
 * lerp over the configured fade duration. While the fade runs, CanAdvance is true. An Advance call
 * makes the wait loop snap alpha to 1 and stop the lerp on its next frame.
 */
using System.Collections;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;

namespace _scripts._by_scene._store._tutorial;

public class TutorialStep : SimpleUiElement, ITutorialStep
{
    private bool _isInAnimation;
    private bool _wantsToAdvance;

    public void FadeIn()
    {
        StartCoroutine(FadeSequence());
    }

    private IEnumerator FadeSequence()
    {
        _isInAnimation = true;
        SoundAccess.GetInstance().PlayOneShot2D(simpleUiElementConfiguration.fadeInSoundEventKey, true);
        StartCoroutine(Coroutines.AsynchronousLerpValue(
            SetAlpha,
            0,
            1,
            simpleUiElementConfiguration.fadeDuration,
            MappingFunctionType.Linear
        ));

        // Wait for the fade or skip to the end when the player advances during the animation
        var startTime = Time.time;
        // The wait ends in game time after the same duration the lerp uses. On a skip,
        // StopAllCoroutines ends the lerp so it can't lower alpha after it has been forced to 1.
        while (Time.time < startTime + simpleUiElementConfiguration.fadeDuration)
        {
            if (_wantsToAdvance)
            {
                SetAlpha(1);
                StopAllCoroutines();
                _isInAnimation = false;
                yield break;
            }
            
            yield return null;
        }
        
        _isInAnimation = false;
    }

    public void Advance()
    {
        // Ignored while no fade is running, so pressing Tab at that time sets no flag.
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
