/*
 * Drives the IsWalking and IsRunning bools of a set of animators from the speed of the
 * NavMeshAgent. Apply must supply the animators and fetch the agent; until then every handler and
 * the update return early. On the state-authority side, each update compares the agent's speed
 * against two separate thresholds, so both flags can be true at once, and pushes the flags to
 * every animator.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._common;
using Fusion;
using UnityEngine;
using UnityEngine.AI;

namespace _scripts._by_scene._store._customer
{
    public partial class CustomerAnimations : NetworkBehaviourInStore
    {
        /// <summary>
        /// The agent speed at or above which IsWalking becomes true; runningThreshold works the
        /// same way for IsRunning.
        /// </summary>
        [SerializeField]
        private float walkingThreshold;

        [SerializeField]
        private float runningThreshold;

        private List<Animator> _animators = null!;
        private NavMeshAgent _navMeshAgent = null!;

        protected override void OnInitializeInStore()
        {
            OnIsWalkingChanged();
            OnIsRunningChanged();
        }

        private void OnIsWalkingChanged()
        {
            // Skips the update when no animators have been supplied or the network object
            // reference isn't set.
            if (_animators == null || !Object) return;
            foreach (var animator in _animators)
            {
                animator.SetBool("IsWalking", IsWalking);
            }
        }

        private void OnIsRunningChanged()
        {
            if (_animators == null || !Object) return;
            foreach (var animator in _animators)
            {
                animator.SetBool("IsRunning", IsRunning);
            }
        }

        /// <summary>
        /// Stores the caller's list and fetches the NavMeshAgent on the same GameObject, which
        /// OnUpdate reads.
        /// </summary>
        public void Apply(List<Animator> animators)
        {
            _animators = animators;
            _navMeshAgent = GetComponent<NavMeshAgent>();
        }

        protected override void OnUpdate()
        {
            if (!HasStateAuthority) return;
            if (_animators == null) return;

            Vector3 velocity = _navMeshAgent.velocity;
            IsWalking = velocity.magnitude >= walkingThreshold;
            // With thresholds of 0.1 and 3, a speed of 4 sets both flags and a speed of 1 sets
            // only IsWalking.
            IsRunning = velocity.magnitude >= runningThreshold;

            OnIsWalkingChanged();
            OnIsRunningChanged();
        }

        /// <summary>
        /// Multiplies each animator's current speed, so the calls compound: two calls with 0.5
        /// leave a speed of 0.25.
        /// </summary>
        public void ModifySpeed(float speedModifier)
        {
            if (_animators == null) return;
            foreach (var animator in _animators)
            {
                animator.speed *= speedModifier;
            }
        }
    }
}
