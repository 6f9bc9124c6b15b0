// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): an entry of a SingleSelect. It registers with the
// SingleSelect above it; selecting runs its ISelectEffects and OnSelect. A click selects it and, unless
// SelectOnClick says a click only selects, invokes it.
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Produktivkeller.SimpleUiKit.Core.Select
{
    public abstract class Selectable : MonoBehaviour, IPointerClickHandler
    {
        private void Awake()
        {
            var singleSelect = GetComponentInParent<SingleSelect>();
            if (singleSelect) singleSelect.RegisterSelectable(this);
        }

        public virtual string GetId()
        {
            return gameObject.name;
        }

        public virtual bool IsSelectable()
        {
            return gameObject.activeInHierarchy;
        }

        public void Select()
        {
            foreach (var effect in GetComponents<ISelectEffect>()) effect.Select();
            OnSelect();
        }

        public void SelectImmediate()
        {
            foreach (var effect in GetComponents<ISelectEffect>()) effect.SelectImmediate();
            OnSelectImmediate();
        }

        public void Deselect()
        {
            foreach (var effect in GetComponents<ISelectEffect>()) effect.Deselect();
        }

        public void DeselectImmediate()
        {
            foreach (var effect in GetComponents<ISelectEffect>()) effect.DeselectImmediate();
        }

        public void Invoke()
        {
            OnInvoke();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsSelectable()) return;
            var singleSelect = GetComponentInParent<SingleSelect>();
            if (singleSelect) singleSelect.Select(this);
            else Select();
            if (!SelectOnClick()) Invoke();
        }

        protected virtual void OnInvoke()
        {
        }

        protected virtual void OnSelect()
        {
        }

        protected virtual void OnSelectImmediate()
        {
        }

        protected virtual bool SelectOnHover()
        {
            return true;
        }

        protected virtual bool SelectOnClick()
        {
            return false;
        }
    }
}
