// Stand-in for Photon Fusion (outside library): host migration is never started in one process.
namespace Fusion
{
    public class HostMigrationToken
    {
    }
}
