// Stand-in for Fusion's SimpleKCC addon (outside library): a character controller without physics. It
// moves its transform by the velocity (plus gravity and jumps) it is given and turns it by the look
// rotation (pitch, yaw); the ground is the height where it was spawned or last placed.
using UnityEngine;

namespace Fusion.Addons.SimpleKCC
{
    public class SimpleKCC : NetworkBehaviour
    {
        private Vector2 _lookRotation;
        private float _gravity = -9.81f;
        private float _verticalSpeed;
        private float _groundHeight;

        public SimpleKCCSettings Settings { get; } = new SimpleKCCSettings();
        public bool IsGrounded { get; private set; } = true;
        public Vector3 RealVelocity { get; private set; }
        public Quaternion TransformRotation => Quaternion.Euler(0f, _lookRotation.y, 0f);

        public override void Spawned()
        {
            _groundHeight = transform.position.y;
        }

        public Vector2 GetLookRotation() => _lookRotation;

        public void SetLookRotation(Vector2 lookRotation)
        {
            _lookRotation = new Vector2(Mathf.Clamp(lookRotation.x, -90f, 90f), lookRotation.y % 360f);
            transform.rotation = TransformRotation;
        }

        public void SetLookRotation(Quaternion rotation, bool preservePitch = false, bool preserveYaw = false)
        {
            var euler = rotation.eulerAngles;
            SetLookRotation(new Vector2(preservePitch ? _lookRotation.x : euler.x > 180f ? euler.x - 360f : euler.x,
                preserveYaw ? _lookRotation.y : euler.y));
        }

        public void AddLookRotation(Vector2 delta) => SetLookRotation(_lookRotation + delta);

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
            _groundHeight = position.y;
            _verticalSpeed = 0f;
            IsGrounded = true;
        }

        public void SetGravity(float gravity) => _gravity = gravity;

        public void SetColliderLayer(int layer)
        {
        }

        public void SetCollisionLayerMask(int layerMask)
        {
        }

        /// <summary>On the ground the velocity is flattened onto it (true); in the air it is kept (false).</summary>
        public bool ProjectOnGround(Vector3 velocity, out Vector3 projected)
        {
            projected = IsGrounded ? new Vector3(velocity.x, 0f, velocity.z) : velocity;
            return IsGrounded;
        }

        public void Move(Vector3 velocity, float jumpImpulse = 0f)
        {
            var deltaTime = Runner != null ? Runner.DeltaTime : Time.fixedDeltaTime;
            if (jumpImpulse > 0f && IsGrounded) _verticalSpeed = jumpImpulse;
            _verticalSpeed += _gravity * deltaTime;
            var before = transform.position;
            var next = before + new Vector3(velocity.x, velocity.y + _verticalSpeed, velocity.z) * deltaTime;
            IsGrounded = next.y <= _groundHeight;
            if (IsGrounded)
            {
                next = new Vector3(next.x, _groundHeight, next.z);
                _verticalSpeed = 0f;
            }

            transform.position = next;
            RealVelocity = (next - before) / deltaTime;
        }
    }
}
