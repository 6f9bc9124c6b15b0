/*
 * Sets the IsSitting animator parameter on every Animator handed in through Apply; WorkerInStore
 * passes the animators of the spawned worker model. Before Apply the list is empty, so sitting
 * calls do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _scripts._by_scene._store._worker
{
    public class WorkerAnimations : MonoBehaviour
    {
        private List<Animator> _animators = new();

        public void Apply(List<Animator> animators)
        {
            _animators = animators;
        }

        public void StartSitting()
        {
            foreach (var animator in _animators)
            {
                animator.SetBool("IsSitting", true);
            }
        }

        public void StopSitting()
        {
            foreach (var animator in _animators)
            {
                animator.SetBool("IsSitting", false);
            }
        }
    }
}
