// Stand-in for Photon Fusion (outside library): called by the runner every frame before Update, on
// the simulation behaviours of its own GameObject.
namespace Fusion
{
    public interface IBeforeUpdate
    {
        void BeforeUpdate();
    }
}
