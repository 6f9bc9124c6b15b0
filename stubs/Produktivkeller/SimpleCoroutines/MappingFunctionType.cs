// Stand-in for Produktivkeller.SimpleCoroutines (outside library): the curves a lerp can follow.
namespace Produktivkeller.SimpleCoroutines
{
    public enum MappingFunctionType
    {
        Linear,
        Square,
        Quadratic,
        EaseIn,
        EASE_IN,
        EaseInQuad,
        InQuad,
        EaseOut,
        EASE_OUT,
        EaseOutQuad,
        OutQuad,
        SmoothStep,
        SmootherStep,
        Logarithmic,
        EaseInOutSine,
        SinusSlowStartAndStop,
        EaseInOutQuart,
        EaseOutBack
    }
}
