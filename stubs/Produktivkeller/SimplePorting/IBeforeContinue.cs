// Stand-in for Produktivkeller.SimplePorting (outside toolkit): a step run before the console start continues.
using System.Collections;

namespace Produktivkeller.SimplePorting.Console_Initialization
{
    public interface IBeforeContinue
    {
        IEnumerator Execute();
    }
}
