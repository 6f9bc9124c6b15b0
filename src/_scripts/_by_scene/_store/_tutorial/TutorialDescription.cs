/*
 * Reveals a description with a typewriter effect. FadeIn takes the text currently shown as the
 * full text, clears it, fades alpha from 0 to 1 and appends one character at a time while a typing
 * sound plays. Advance makes the next character step show the full text at once. Stop silences the
 * sound and restores the text if typing was cut off. A caller's coroutine drives the returned
 * enumerator, while the alpha and volume fades run as coroutines on this component.
 */
using System.Collections;
using Produktivkeller.SimpleAudioSolution.Emitter;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._store._tutorial;

public class TutorialDescription : SimpleUiElement, ITutorialStep
{
    private TMP_Text _description;
    private string _fullText;
    private SoundEmitter _soundEmitter;
    private bool _wantsToAdvance;
    private bool _isInAnimation;
    
    public void Stop()
    {
        _soundEmitter.Stop();
        // A description closed while typing gets its full text back, so the next FadeIn captures
        // it whole.
        if (_isInAnimation) _description.text = _fullText;
    }

    private void Awake()
    {
        _description = GetComponent<TMP_Text>();
        _soundEmitter = GetComponent<SoundEmitter>();
    }
    
    public IEnumerator FadeIn()
    {
        return FadeSequence();
    }
    
    private IEnumerator FadeSequence()
    {
        // Whatever text the element holds when FadeIn is called becomes the full text, so that
        // text must be set before each reveal.
        _fullText = _description.text;
        _description.text = "";
        
        // Override base fade in cause we want a different sound effect to be played.
        StartCoroutine(Coroutines.AsynchronousLerpValue(
            SetAlpha,
            0,
            1,
            simpleUiElementConfiguration.fadeDuration,
            MappingFunctionType.Linear
        ));
        
        yield return TypewriterEffect();
    }

    private IEnumerator TypewriterEffect()
    {
        _isInAnimation = true;
        _soundEmitter.Play();
        StartCoroutine(FadeSoundEmitterVolume(1, 1));
        
        // Each character waits a random 0.03 to 0.06 seconds, so a 40-character text takes roughly
        // 1.2 to 2.4 seconds.
        foreach (char letter in _fullText)
        {
            if (_wantsToAdvance)
            {
                // Halts the alpha and volume fades started on this component before forcing full
                // alpha and full text, so those fades can't overwrite the values later.
                StopAllCoroutines();
                _soundEmitter.Stop();
                SetAlpha(1);
                _description.text = _fullText;
                _wantsToAdvance = false;
                _isInAnimation = false;
                yield break;
            }
            
            _description.text += letter;
            yield return new WaitForSeconds(Random.Range(0.03f, 0.06f)); // Adjust typing speed
        }
        
        StartCoroutine(FadeSoundEmitterVolume(0, 0.5f));
        _soundEmitter.Stop();
        _isInAnimation = false;
    }

    /// <summary>
    /// Ramps the emitter volume from its current value to endVolume. Mathf.Lerp clamps the
    /// fraction, and the final set lands exactly on endVolume. For example, going from 0 to 1 over
    /// 1 second gives 0.25 after 0.25 seconds.
    /// </summary>
    private IEnumerator FadeSoundEmitterVolume(float endVolume, float duration)
    {
        var startVolume = _soundEmitter.GetVolume();
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // Linear interpolation between start and end volume
            var newVol = Mathf.Lerp(startVolume, endVolume, elapsed / duration);
            _soundEmitter.SetVolume(newVol);
            yield return null;
        }

        _soundEmitter.SetVolume(endVolume);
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
