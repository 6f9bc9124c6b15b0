/*
 * Shared base for hand IK controllers. It copies a hand marker's target and its first two-bone
 * constraint, and maps the base class's blend weight onto that constraint.
 */
using JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics;
using UnityEngine.Animations.Rigging;

namespace _scripts._by_scene._store._customer._inverse_kinematics
{
    public abstract class HandInverseKinematicsInStore : InverseKinematicsInStore
    {
        protected TwoBoneIKConstraint TwoBoneIKConstraint;

        public void Apply(HandInverseKinematics handInverseKinematics)
        {
            SetTarget(handInverseKinematics.GetTarget());
            TwoBoneIKConstraint = handInverseKinematics.GetComponentInChildren<TwoBoneIKConstraint>();
        }

        /// <summary>
        /// With no constraint the weight cannot be set; GetWeight then returns 0, which makes every
        /// fade-out duration zero.
        /// </summary>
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
    }
}
