// Stand-in for QFSW.QC.Actions (Quantum Console): the namespace of the console's command actions;
// a command may yield these, and the console runs such a command as a coroutine.
namespace QFSW.QC.Actions
{
    public interface ICommandAction
    {
    }
}
