// Stand-in for Photon Fusion (outside library): a custom session property (an int, bool or string).
namespace Fusion
{
    public class SessionProperty
    {
        public object PropertyValue { get; }

        private SessionProperty(object value)
        {
            PropertyValue = value;
        }

        public static implicit operator SessionProperty(int value) => new SessionProperty(value);
        public static implicit operator SessionProperty(bool value) => new SessionProperty(value);
        public static implicit operator SessionProperty(string value) => new SessionProperty(value);

        public override string ToString() => PropertyValue?.ToString();
    }
}
