// Stand-in for Produktivkeller.SimpleInput (outside library): components told when the device kind changes.
namespace Produktivkeller.SimpleInput
{
    public interface IAdaptToDifferentInputTypes
    {
        void OnInputTypeChanged(InputType inputType);
    }
}
