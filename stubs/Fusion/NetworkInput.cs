// Stand-in for Photon Fusion (outside library): the input a runner's OnInput callbacks fill in each tick.
namespace Fusion
{
    public struct NetworkInput
    {
        private readonly InputBox _box;

        internal NetworkInput(InputBox box)
        {
            _box = box;
        }

        public void Set<T>(T input) where T : struct, INetworkInput
        {
            _box.Value = input;
        }

        internal sealed class InputBox
        {
            public object Value;
        }
    }
}
