/*
 * Sets up the three visualizations of one pointer and passes its target to the PointerUpdater,
 * which handles placement each frame. StartPointing always uses the arrow while the target is off
 * screen. For the on-screen look it picks the exclamation mark or the rectangle and hides the
 * other one at once. It plays the appear sound on every call, including restarts. SetColors and
 * SetInitialScale apply to all three visualizations.
 */
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleAudioSolution.Access;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._quest._pointers._pointer
{
    public class Pointer : MonoBehaviourInStore
    {
        [SerializeField] private PointerVisualization rectanglePointerVisualization;
        [SerializeField] private PointerVisualization arrowPointerVisualization;
        [SerializeField] private PointerVisualization exclamationMarkVisualization;
        
        [SerializeField] private PointerUpdater pointerUpdater;
        
        public void StartPointing(Transform target, bool isQuestPointer)
        {
            // Visualizations are assigned before the target because PointerUpdater shows and hides
            // them from its first frame with a target.
            pointerUpdater.SetOutOfSightPointer(arrowPointerVisualization);

            if (isQuestPointer)
            {
                pointerUpdater.SetInSightPointer(exclamationMarkVisualization);
                rectanglePointerVisualization.HideImmediate();
            }
            else
            {
                pointerUpdater.SetInSightPointer(rectanglePointerVisualization);
                exclamationMarkVisualization.HideImmediate();
            }
            
            pointerUpdater.SetPointerTarget(target);
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Pointer/Appear", true);
        }

        public void StopPointing()
        {
            pointerUpdater.Hide();
        }
        
        public void SetColors(Color pointerColor = default)
        {
            // default(Color) means "keep the current colours", so transparent black itself can
            // never be applied.
            if (pointerColor == default) return; 
            
            rectanglePointerVisualization.SetColor(pointerColor);
            arrowPointerVisualization.SetColor(pointerColor);
            exclamationMarkVisualization.SetColor(pointerColor);
        }
        
        public void SetInitialScale(float scale)
        {
            // The root is scaled as well as each visualization's initial scale, so a scale of 0.7
            // shrinks the root to 0.7 on every axis.
            transform.localScale = scale * Vector3.one;
            
            rectanglePointerVisualization.SetInitialScale(scale);
            arrowPointerVisualization.SetInitialScale(scale);
            exclamationMarkVisualization.SetInitialScale(scale);
        }
    }
}
