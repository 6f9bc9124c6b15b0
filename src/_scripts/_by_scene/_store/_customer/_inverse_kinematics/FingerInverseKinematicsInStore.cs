/*
 * Drives the two-bone IK constraint of one finger and records which finger it belongs to, so
 * CustomerInverseKinematics can match it with that finger's payment target.
 */
using JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics;
using UnityEngine;
using UnityEngine.Animations.Rigging;

namespace _scripts._by_scene._store._customer._inverse_kinematics
{
    public class FingerInverseKinematicsInStore : InverseKinematicsInStore
    {
        protected TwoBoneIKConstraint TwoBoneIKConstraint;
        private Finger _finger;

        /// <summary>
        /// Only the first two-bone constraint found under the marker is used. Without one, weight
        /// changes do nothing and GetWeight reports 0, so every blend takes zero time.
        /// </summary>
        public void Apply(FingerInverseKinematics fingerInverseKinematics)
        {
            _finger = fingerInverseKinematics.GetFinger();
            SetTarget(fingerInverseKinematics.GetTarget());
            TwoBoneIKConstraint = fingerInverseKinematics.GetComponentInChildren<TwoBoneIKConstraint>();
        }

        protected override void SetWeight(float weight)
        {
            if (!TwoBoneIKConstraint)
            {
                return;
            }

            TwoBoneIKConstraint.weight = weight;
        }

        protected override float GetWeight()
        {
            if (!TwoBoneIKConstraint)
            {
                return 0;
            }

            return TwoBoneIKConstraint.weight;
        }

        public Finger GetFinger()
        {
            return _finger;
        }
    }
}
