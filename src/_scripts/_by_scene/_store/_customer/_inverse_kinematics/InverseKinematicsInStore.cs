/*
 * Base for store-side IK controllers. On each update it copies the followed transform's position
 * and rotation onto the rig target. Coroutines blend the constraint weight through the subclass's
 * SetWeight and GetWeight. Every blend first stops all running coroutines on the component, so
 * only the latest follow or stop request takes effect.
 */
using System.Collections;
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleCoroutines;
using UnityEngine;

namespace _scripts._by_scene._store._customer._inverse_kinematics
{
    public abstract class InverseKinematicsInStore : MonoBehaviourInStore
    {
        private Transform _follow;
        private Transform _target;

        protected abstract void SetWeight(float weight);

        protected abstract float GetWeight();

        /// <summary>
        /// Nothing is copied unless both a target and a followed transform are set, so the rig
        /// target stays where it is after a follow ends.
        /// </summary>
        protected override void OnUpdate()
        {
            if (!_target || !_follow)
            {
                return;
            }

            _target.transform.SetPositionAndRotation(_follow.transform.position, _follow.transform.rotation);
        }

        protected void SetTarget(Transform target)
        {
            _target = target;
        }

        protected virtual float GetFollowAnimationTime()
        {
            return 0.3f;
        }

        protected virtual float GetStopFollowAnimationTime()
        {
            return 0.15f;
        }

        /// <summary>
        /// The weight starts at 0 unless SnapToAndFollow has already set a follow, which keeps its
        /// full weight.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            if (_follow)
            {
                return;
            }

            SetWeight(0);
        }

        public void SnapToAndFollow(Transform follow)
        {
            _follow = follow;
            SetWeight(1);
        }

        /// <summary>
        /// Any earlier blend is stopped first, so a follow requested in the middle of a fade starts
        /// from the weight reached so far.
        /// </summary>
        public void MoveToAndFollow(Transform follow, float weight = 1)
        {
            StopAllCoroutines();
            StartCoroutine(MoveToAndFollowCoroutine(follow, weight));
        }

        private IEnumerator MoveToAndFollowCoroutine(Transform follow, float weight)
        {
            // The fade-out time is scaled by the current weight; at weight 0.5 with the default
            // 0.15 s it lasts 0.075 s, and at weight 0 it takes no time. The follow target changes
            // only once the weight has reached 0.
            yield return Coroutines.AsynchronousLerpValue(SetWeight, GetWeight(), 0, GetStopFollowAnimationTime() * GetWeight());
            
            _follow = follow;
            yield return  Coroutines.AsynchronousLerpValue(SetWeight, GetWeight(), weight, GetFollowAnimationTime());
        }

        /// <summary>
        /// Does nothing unless the controller still follows this exact transform.
        /// </summary>
        public void StopFollowImmediate(Transform follow)
        {
            if (_follow != follow)
            {
                return;
            }

            _follow = null;
            SetWeight(0);
        }

        public void StopFollow(Transform follow)
        {
            if (_follow != follow)
            {
                return;
            }

            _follow = null;
            StopAllCoroutines();
            // The weight scaling works like MoveToAndFollowCoroutine: a lower current weight gives
            // a shorter fade.
            StartCoroutine(Coroutines.AsynchronousLerpValue(SetWeight, GetWeight(), 0, GetStopFollowAnimationTime() * GetWeight()));
        }

        /// <summary>
        /// Releases the current follow whatever it is, and fades the weight out the same way as
        /// StopFollow.
        /// </summary>
        public void StopFollowAnything()
        {
            _follow = null;
            StopAllCoroutines();
            StartCoroutine(Coroutines.AsynchronousLerpValue(SetWeight, GetWeight(), 0, GetStopFollowAnimationTime() * GetWeight()));
        }
    }
}
