// Stand-in for UnityEngine.UI.Selectable (engine UI): an element that can be selected and made
// non-interactable, directly or by a CanvasGroup above it. Named SelectableBase here: the game's
// files import both UnityEngine.UI and the UI toolkit's own Selectable, and use only the latter.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class SelectableBase : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>Interactable itself and not switched off by an enclosing CanvasGroup.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;

            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group == null)
                    continue;
                if (!group.interactable)
                    return false;
                if (group.ignoreParentGroups)
                    break;
            }

            return true;
        }

        public virtual void Select()
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
