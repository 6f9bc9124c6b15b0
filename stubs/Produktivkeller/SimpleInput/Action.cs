// Stand-in for Produktivkeller.SimpleInput (outside library): the action ids; the same constants as
// RewiredConsts.Action (inherited).
namespace Produktivkeller.SimpleInput
{
    public class Action : RewiredConsts.Action
    {
    }
}
