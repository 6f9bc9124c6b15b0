/*
 * Shows a tutorial from this object's children in a dialog once the scene allows it, then advances
 * or closes it on the Tab action. ShowTutorial looks the tutorial up by ID, skips it if already
 * seen, and starts a coroutine. That coroutine waits until no other dialog or common element is
 * visible and the local player isn't busy at the stationary activity. Opening records the cursor
 * and menu lock states and blocks the menu. OnOpen starts the tutorial's sequence, and OnClose
 * stops it and restores those states.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._menu;
using _scripts._tools;
using _scripts._ui._dialog;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._tutorial;

public class TutorialDialog : MonoBehaviour, IDialogCallbacks
{
    [Inject]
    private FirstPersonPointer _firstPersonPointer;
    [Inject]
    private InputService _inputService;
    [Inject]
    private OpenMenuByKeyWhenAllowed _openMenuByKeyWhenAllowed;
    [Inject]
    private InteractionBlocker _interactionBlocker;
    [Inject]
    private PlayerManager _playerManager;
    
    /// <summary>
    /// Built lazily on the first ShowTutorial call. _dialog is also fetched only then, so Update
    /// ignores Tab until a tutorial has been requested.
    /// </summary>
    private Dictionary<TutorialId, Tutorial> tutorialsById;
    private Tutorial _tutorialToShow;
    private Dialog _dialog;
    private bool _initialized;
    private bool _wasCursorLockedBeforeOpening;
    private bool _openingTheMenuByEscapeWasLocked;

    private void Update()
    {
        if (!_inputService.GetButtonDown(RewiredConsts.Action.Tab))
        {
            return;
        }
        
        if (_dialog == null)
        {
            SLog.Debug($"Can not show tutorial as tutorial dialog is null.");
            return;
        }
            
        Continue();
    }

    public void ShowTutorial(TutorialId tutorialId)
    {
        InitializeIfNecessary();
        
        if (TutorialTracker.HasBeenSeen(tutorialId))
        {
            SLog.Debug($"Skipping tutorial with ID: [{tutorialId}]. It has already been seen.");
            return;
        }
        
        if (tutorialsById.TryGetValue(tutorialId, out var tutorial))
        {
            // Stops any earlier wait, so only the latest requested tutorial gets opened.
            StopAllCoroutines();
            StartCoroutine(OpenTutorialAsSoonAsPossible(tutorial));
            return;
        }
        
        SLog.Warn($"Could not find tutorial with ID: [{tutorialId}].");
    }

    private IEnumerator OpenTutorialAsSoonAsPossible(Tutorial tutorial)
    {
        var stationaryActivity = FindObjectOfType<StationaryActivity>();
        // Polls every half second until a StationaryActivity exists in the scene.
        while (stationaryActivity == null)
        {
            yield return new WaitForSeconds(0.5f);
            stationaryActivity = FindObjectOfType<StationaryActivity>();
        }
        
        while (_interactionBlocker.IsAnyDialogVisible() || _interactionBlocker.IsAnyCommonSceneElementVisible() 
               || (stationaryActivity && stationaryActivity.IsBeingDoneByPlayer(_playerManager.GetLocalPlayer())))
        {
            yield return null;
        }
        
        _wasCursorLockedBeforeOpening = _inputService.IsCursorLocked();
        _openingTheMenuByEscapeWasLocked = _openMenuByKeyWhenAllowed.OpeningMenuIsLocked();
        _openMenuByKeyWhenAllowed.DoNotOpenMenu();
        // OnOpen and OnClose act on the tutorial stored here.
        _tutorialToShow = tutorial;
        _dialog.Open();
        // A tutorial is marked seen only once it has actually been opened, so a request replaced
        // while still waiting will be shown on a later call.
        TutorialTracker.MarkAsSeen(tutorial.tutorialId);
    }

    public void Close()
    {
        if (!_dialog.IsHidden())
        {
            _dialog.Close();
        }
    }
    
    public void OnOpen()
    {
        _tutorialToShow.FadeInFromLeft();
        _tutorialToShow.FadeInStepsWhenVisible();
        _firstPersonPointer.gameObject.SetActive(false);
        
        StartCoroutine(Coroutines.InvokeAction(
            () => _inputService.Unlock(),
            1f
        ));
    }

    public void OnClose()
    {
        SoundAccess.GetInstance().PlayOneShot2D("/SFX/Common/Confirm Button/Select", true);
        _tutorialToShow.OnClose();
        _firstPersonPointer.gameObject.SetActive(true);
        
        // Restores the cursor lock state captured just before the dialog opened.
        if (_wasCursorLockedBeforeOpening)
        {
            _inputService.Lock();
        }
        else
        {
            _inputService.Unlock();
        }
        
        if (_openingTheMenuByEscapeWasLocked)
        {
            _openMenuByKeyWhenAllowed.DoNotOpenMenu();
        }
        else
        {
            _openMenuByKeyWhenAllowed.AllowOpenMenu();
        }
    }

    public void Continue()
    {
        // This includes inactive children and the Tutorial panels themselves. Every step is told
        // to advance first, and the dialog closes only if none is still animating. A Tab press
        // during typing or a fade therefore only skips ahead. Because a Tutorial stays animating
        // until its fanfare, closing needs a press after the whole sequence has finished.
        var steps = GetComponentsInChildren<ITutorialStep>(true);
        foreach (var step in steps)
        {
            step.Advance();
        }
        
        if (!steps.All(t => !t.CanAdvance()))
        {
            return;
        }
        
        Close();
    }

    private void InitializeIfNecessary()
    {
        if (_initialized)
        {
            return;
        }

        _initialized = true;
        _dialog = GetComponent<Dialog>();
        BuildTutorialsByIdDictionary();
    }

    private void BuildTutorialsByIdDictionary()
    {
        tutorialsById = new Dictionary<TutorialId, Tutorial>();
        // Without the include-inactive flag only active tutorials are found. When two share an ID,
        // the first in hierarchy order is kept.
        var tutorials = GetComponentsInChildren<Tutorial>();
        foreach (var tutorial in tutorials)
        {
            if (tutorial == null || tutorialsById.ContainsKey(tutorial.tutorialId))
            {
                continue;
            }
            
            tutorialsById.Add(tutorial.tutorialId, tutorial);
        }
    }
}
