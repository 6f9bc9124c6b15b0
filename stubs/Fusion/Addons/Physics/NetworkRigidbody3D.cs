// Stand-in for Fusion's physics addon (outside library): a networked rigidbody; no physics runs here.
namespace Fusion.Addons.Physics
{
    public class NetworkRigidbody3D : NetworkBehaviour
    {
    }
}
