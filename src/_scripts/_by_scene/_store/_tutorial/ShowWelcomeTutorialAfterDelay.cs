/*
 * Once the store initializes, this waits each frame until a character has been selected, then
 * waits the inspector-set number of seconds and asks the injected dialog to show the welcome
 * tutorial. The dialog skips the tutorial if it has been seen before.
 */
using System.Collections;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._common;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._tutorial;

public class ShowWelcomeTutorialAfterDelay : MonoBehaviourInStore
{
    [SerializeField] private float delay;

    [Inject]
    private TutorialDialog _tutorialDialog;
    [Inject]
    private CharacterSelection _characterSelection;

    protected override void OnInitializeInStore()
    {
        StartCoroutine(WaitForEmployeeAndShowTutorial());
    }

    private IEnumerator WaitForEmployeeAndShowTutorial()
    {
        yield return new WaitUntil(_characterSelection.CharacterWasSelected);
        yield return new WaitForSeconds(delay);
        _tutorialDialog.ShowTutorial(TutorialId.Welcome);
    }
}
