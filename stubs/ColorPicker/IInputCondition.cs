// Stand-in for a colour-picker asset (namespace ColorPicker): decides whether the picker takes input.
namespace ColorPicker
{
    public interface IInputCondition
    {
        bool ShouldEvaluateInput();
    }
}
