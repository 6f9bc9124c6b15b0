// Stand-in for Fusion's SimpleKCC addon (outside library): the controller's settings the code sets.
namespace Fusion.Addons.SimpleKCC
{
    public class SimpleKCCSettings
    {
        public bool ForcePredictedLookRotation;
    }
}
