/*
 * Drives a head or look rig through every multi-aim constraint found under the look marker. It
 * blends them all together with the same weight, and uses slower blend times than the hands.
 */
using System.Collections.Generic;
using System.Linq;
using ModestTree;
using JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics;
using UnityEngine;
using UnityEngine.Animations.Rigging;

namespace _scripts._by_scene._store._customer._inverse_kinematics
{
    public class LookInverseKinematicsInStore : InverseKinematicsInStore
    {
        private List<MultiAimConstraint> _multiAimConstraints;

        public void Apply(LookInverseKinematics lookInverseKinematics)
        {
            _multiAimConstraints = lookInverseKinematics.GetComponentsInChildren<MultiAimConstraint>().ToList();
            SetTarget(lookInverseKinematics.GetTarget());
        }

        /// <summary>
        /// All constraints get the same weight, so any one of them reflects the weight of the whole
        /// set.
        /// </summary>
        protected override void SetWeight(float weight)
        {
            foreach (var multiAimConstraint in _multiAimConstraints)
            {
                multiAimConstraint.weight = weight;
            }
        }

        /// <summary>
        /// The first constraint's weight stands for all of them; with none, 0 makes every fade-out
        /// take no time.
        /// </summary>
        protected override float GetWeight()
        {
            if (_multiAimConstraints == null || _multiAimConstraints.IsEmpty())
            {
                return 0;
            }

            return _multiAimConstraints[0].weight;
        }

        /// <summary>
        /// Follow and stop blends both take 0.6 s, compared with 0.3 s and 0.15 s for hands and
        /// fingers.
        /// </summary>
        protected override float GetFollowAnimationTime()
        {
            return 0.6f;
        }

        protected override float GetStopFollowAnimationTime()
        {
            return 0.6f;
        }
    }
}
