// Stand-in for Fusion's physics addon (outside library): a networked rigidbody; no physics runs here,
// a teleport just places the transform.
using UnityEngine;

namespace Fusion.Addons.Physics
{
    public class NetworkRigidbody3D : NetworkBehaviour
    {
        public void Teleport(Vector3? position = null, Quaternion? rotation = null)
        {
            if (position.HasValue) transform.position = position.Value;
            if (rotation.HasValue) transform.rotation = rotation.Value;
        }
    }
}
