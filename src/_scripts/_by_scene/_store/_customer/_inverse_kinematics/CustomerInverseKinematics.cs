/*
 * Builds store-side IK controllers for a customer model and sends high-level poses to them:
 * holding a basket, presenting payment, and looking at a target. Initialize finds each hand, look
 * and finger IK marker under the customer. For each one it adds a matching controller component to
 * this object, copies the marker's target and constraints into it, and keeps it in a list by kind.
 * Each pose method then passes the call on to every controller in the relevant lists. Until
 * Initialize runs the lists are null and every method returns without doing anything. The Stop
 * methods release only controllers that still follow the exact transform passed in.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._common;
using Bewildered;
using JaldaLor.ShopSimulatorModding.Customer;
using JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics;
using UnityEngine;
using Fusion;

namespace _scripts._by_scene._store._customer._inverse_kinematics
{
    public class CustomerInverseKinematics : NetworkBehaviourInStore
    {
        /// <summary>
        /// These lists are null until Initialize runs. Each then holds one controller per marker
        /// found and may be empty.
        /// </summary>
        private List<RightHandInverseKinematicsInStore> rightHandInverseKinematicsInStoreList;
        private List<LeftHandInverseKinematicsInStore> leftHandInverseKinematicsInStoreList;
        private List<LookInverseKinematicsInStore> lookInverseKinematicsInStoreList;
        private List<FingerInverseKinematicsInStore> fingerInverseKinematicsInStoreList;

        public void Initialize(Customer customer)
        {
            rightHandInverseKinematicsInStoreList = new List<RightHandInverseKinematicsInStore>();
            leftHandInverseKinematicsInStoreList = new List<LeftHandInverseKinematicsInStore>();
            lookInverseKinematicsInStoreList = new List<LookInverseKinematicsInStore>();
            fingerInverseKinematicsInStoreList = new List<FingerInverseKinematicsInStore>();

            // GetComponentsInChildren also searches the customer object itself, and one controller
            // is created for each marker it finds.
            foreach (var rightHandInverseKinematics in customer.GetComponentsInChildren<RightHandInverseKinematics>())
            {
                // Controllers are added to this component's game object, not to the marker's, and
                // take the marker's target transform from Apply.
                var inStore = gameObject.AddComponent<RightHandInverseKinematicsInStore>();
                inStore.Apply(rightHandInverseKinematics);

                rightHandInverseKinematicsInStoreList.Add(inStore);
            }

            foreach (var leftHandInverseKinematics in customer.GetComponentsInChildren<LeftHandInverseKinematics>())
            {
                var inStore = gameObject.AddComponent<LeftHandInverseKinematicsInStore>();
                inStore.Apply(leftHandInverseKinematics);

                leftHandInverseKinematicsInStoreList.Add(inStore);
            }

            foreach (var lookInverseKinematics in customer.GetComponentsInChildren<LookInverseKinematics>())
            {
                var inStore = gameObject.AddComponent<LookInverseKinematicsInStore>();
                inStore.Apply(lookInverseKinematics);

                lookInverseKinematicsInStoreList.Add(inStore);
            }

            foreach (var fingerInverseKinematics in customer.GetComponentsInChildren<FingerInverseKinematics>())
            {
                var inStore = gameObject.AddComponent<FingerInverseKinematicsInStore>();
                inStore.Apply(fingerInverseKinematics);

                fingerInverseKinematicsInStoreList.Add(inStore);
            }
        }

        /// <summary>
        /// Each hand first fades its current weight down to 0, then switches to the new transform
        /// and fades back up to full weight, so a hand never jumps between targets.
        /// </summary>
        public void HoldBasket(Transform rightHandTransform, Transform leftHandTransform)
        {
            if (rightHandInverseKinematicsInStoreList == null || leftHandInverseKinematicsInStoreList == null)
            {
                return;
            }

            foreach (var rightHandInverseKinematics in rightHandInverseKinematicsInStoreList)
            {
                rightHandInverseKinematics.MoveToAndFollow(rightHandTransform);
            }

            foreach (var leftHandInverseKinematics in leftHandInverseKinematicsInStoreList)
            {
                leftHandInverseKinematics.MoveToAndFollow(leftHandTransform);
            }
        }

        /// <summary>
        /// A hand that has since started following some other transform is left alone, so passing
        /// the wrong transforms here releases nothing.
        /// </summary>
        public void StopHoldingBasket(Transform rightHandTransform, Transform leftHandTransform)
        {
            if (rightHandInverseKinematicsInStoreList == null || leftHandInverseKinematicsInStoreList == null)
            {
                return;
            }

            foreach (var rightHandInverseKinematics in rightHandInverseKinematicsInStoreList)
            {
                rightHandInverseKinematics.StopFollow(rightHandTransform);
            }

            foreach (var leftHandInverseKinematics in leftHandInverseKinematicsInStoreList)
            {
                leftHandInverseKinematics.StopFollow(leftHandTransform);
            }
        }

        /// <summary>
        /// Only the right hand presents payment. Each finger controller looks up its own target by
        /// its finger, so the dictionary needs an entry for every finger found in Initialize.
        /// </summary>
        public void PresentPayment(Transform customerHandTargetForPayment, UDictionary<Finger, Transform> customerFingerTargetForPayment)
        {
            if (rightHandInverseKinematicsInStoreList == null || fingerInverseKinematicsInStoreList == null)
            {
                return;
            }

            foreach (var rightHandInverseKinematics in rightHandInverseKinematicsInStoreList)
            {
                rightHandInverseKinematics.MoveToAndFollow(customerHandTargetForPayment);
            }

            foreach (var fingerInverseKinematics in fingerInverseKinematicsInStoreList)
            {
                fingerInverseKinematics.MoveToAndFollow(customerFingerTargetForPayment[fingerInverseKinematics.GetFinger()]);
            }
        }

        /// <summary>
        /// Mirrors PresentPayment and needs the same transforms and finger dictionary, or the
        /// controllers keep following.
        /// </summary>
        public void StopPresentingPayment(Transform customerHandTargetForPayment, UDictionary<Finger, Transform> customerFingerTargetForPayment)
        {
            if (rightHandInverseKinematicsInStoreList == null || fingerInverseKinematicsInStoreList == null)
            {
                return;
            }

            foreach (var rightHandInverseKinematics in rightHandInverseKinematicsInStoreList)
            {
                rightHandInverseKinematics.StopFollow(customerHandTargetForPayment);
            }

            foreach (var fingerInverseKinematics in fingerInverseKinematicsInStoreList)
            {
                fingerInverseKinematics.StopFollow(customerFingerTargetForPayment[fingerInverseKinematics.GetFinger()]);
            }
        }

        /// <summary>
        /// The look controllers use the slower look blend times rather than the hand ones.
        /// </summary>
        public void LookAt(Transform lookTarget)
        {
            if (lookInverseKinematicsInStoreList == null)
            {
                return;
            }

            foreach (var lookInverseKinematicsInStore in lookInverseKinematicsInStoreList)
            {
                lookInverseKinematicsInStore.MoveToAndFollow(lookTarget);
            }
        }

        public void StopLookingAt(Transform lookTarget)
        {
            if (lookInverseKinematicsInStoreList == null)
            {
                return;
            }

            foreach (var lookInverseKinematicsInStore in lookInverseKinematicsInStoreList)
            {
                lookInverseKinematicsInStore.StopFollow(lookTarget);
            }
        }

        /// <summary>
        /// Fades every look controller back to weight 0, whatever transform it was following.
        /// </summary>
        public void StopLookingAtAnything()
        {
            if (lookInverseKinematicsInStoreList == null)
            {
                return;
            }

            foreach (var lookInverseKinematicsInStore in lookInverseKinematicsInStoreList)
            {
                lookInverseKinematicsInStore.StopFollowAnything();
            }
        }
    }
}
