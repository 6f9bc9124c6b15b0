/*
 * Drives a player's Animator from movement and from two action flags. Each frame, Update reads the
 * horizontal part of the SimpleKCC's real velocity and sets IsWalking and IsRunning. The
 * Start/Stop methods store the sitting and price-changing flags and push both to the Animator
 * together. Components are looked up lazily, so any public call or frame can run before an
 * Animator exists.
 */
using Fusion;
using Fusion.Addons.SimpleKCC;
using UnityEngine;

namespace _scripts._by_scene._store
{
    public class PlayerAnimation : NetworkBehaviour
    {
        /// <summary>
        /// Speeds are measured in the XZ plane: at 1.8 only IsWalking is true, and at 3 both
        /// IsWalking and IsRunning are true.
        /// </summary>
        private const float WalkingThreshold = 1f;
        private const float RunningThreshold = 2.5f;

        private SimpleKCC _simpleKcc;
        private Animator _animator;

        private bool _isSitting;
        private bool _isChangingPriceOfArticle;

        /// <summary>
        /// Returns as soon as an Animator was found; until then it retries the lookup on every
        /// call.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_animator)
            {
                return;
            }

            _simpleKcc = GetComponent<SimpleKCC>();
            _animator = GetComponentInChildren<Animator>();
        }

        private void Update()
        {
            InitializeIfNecessary();

            if (!_animator)
            {
                return;
            }

            // Y is dropped so that falling or jumping does not count as walking.
            var velocity = new Vector2(_simpleKcc.RealVelocity.x, _simpleKcc.RealVelocity.z);

            _animator.SetBool("IsWalking", velocity.magnitude >= WalkingThreshold);
            _animator.SetBool("IsRunning", velocity.magnitude >= RunningThreshold);
        }

        public void StartSitting()
        {
            InitializeIfNecessary();

            _isSitting = true;
            ApplyBooleans();
        }

        public void StopSitting()
        {
            InitializeIfNecessary();

            _isSitting = false;
            ApplyBooleans();
        }

        public void StartChangingPriceOfArticle()
        {
            InitializeIfNecessary();

            _isChangingPriceOfArticle = true;
            ApplyBooleans();
        }

        public void StopChangingPriceOfArticle()
        {
            InitializeIfNecessary();

            _isChangingPriceOfArticle = false;
            ApplyBooleans();
        }

        /// <summary>
        /// The flags reach the Animator only here, so a flag stored while no Animator was found is
        /// written on the next Start/Stop call.
        /// </summary>
        private void ApplyBooleans()
        {
            if (!_animator)
            {
                return;
            }

            _animator.SetBool("IsSitting", _isSitting);
            _animator.SetBool("IsChangingPriceOfArticle", _isChangingPriceOfArticle);
        }
    }
}
