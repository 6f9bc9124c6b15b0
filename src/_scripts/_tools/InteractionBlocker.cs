/*
 * Central registry, filled through Zenject injection and Register/Unregister calls, that answers
 * whether UI currently blocks interaction. It combines always-present elements (menu, loading
 * screen, console) with scene objects that register themselves: any number of dialogs plus one
 * character selection and one checking canvas. AreFirstPersonControlsBlocked is the union of all
 * the individual checks.
 */
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._checking;
using _scripts._ui._dialog;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Menu;
using QFSW.QC;
using Zenject;

namespace _scripts._tools
{
    public class InteractionBlocker
    {
        [Inject] private MenuCanvas _menuCanvas;
        [Inject] private QuantumConsole _quantumConsole;

        private CharacterSelection _characterSelection;
        /// <summary>
        /// Dialogs are kept without duplicates; an empty list means no dialog blocks.
        /// </summary>
        private readonly List<Dialog> _dialogs = new();
        private CheckingCanvas _checkingCanvas;
        
        public bool IsAnyCommonSceneElementVisible()
        {
            return !_menuCanvas.IsHidden() || !LoadingScreen.Instance.IsHidden() || _quantumConsole.IsActive;
        }
        
        public bool IsAnyDialogVisible()
        {
            return _dialogs.Any(d => !d.IsHidden());
        }
        
        public bool IsCheckingCanvasVisible()
        {
            // An unset slot counts as not visible.
            return _checkingCanvas && !_checkingCanvas.IsHidden();
        }
        
        public bool IsCharacterSelectionVisible()
        {
            return _characterSelection && !_characterSelection.IsHidden();
        }
        
        public bool AreFirstPersonControlsBlocked()
        {
            return IsAnyCommonSceneElementVisible() || IsAnyDialogVisible() || 
                   IsCheckingCanvasVisible() || IsCharacterSelectionVisible();
        }
        
        public void Register(Dialog dialog)
        {
            if (_dialogs.Contains(dialog)) return;
            _dialogs.Add(dialog);
        }
        
        /// <summary>
        /// Overwrites any earlier registration; only one character selection is tracked at a time.
        /// </summary>
        public void Register(CharacterSelection characterSelection)
        {
            _characterSelection = characterSelection;
        }
        
        public void Unregister(CharacterSelection characterSelection)
        {
            // Clears only when the same instance unregisters, so an old object being removed
            // cannot wipe a newer registration.
            if (_characterSelection != characterSelection) return;
            _characterSelection = null;
        }
        
        public void Unregister(Dialog dialog)
        {
            if (!_dialogs.Contains(dialog)) return;
            _dialogs.Remove(dialog);
        }
        
        public void Register(CheckingCanvas checkingCanvas)
        {
            _checkingCanvas = checkingCanvas;
        }
        
        public void Unregister(CheckingCanvas checkingCanvas)
        {
            // Same-instance check as for the character selection.
            if (_checkingCanvas != checkingCanvas) return;
            _checkingCanvas = null;
        }
    }
}
