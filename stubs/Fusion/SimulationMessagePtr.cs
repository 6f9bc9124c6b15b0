// Stand-in for Photon Fusion (outside library): a simulation message of a runner callback (never raised here).
namespace Fusion
{
    public struct SimulationMessagePtr
    {
    }
}
