namespace _scripts._ui._dialog
{
    /// <summary>
    /// Implemented by a component beside a Dialog; the Dialog calls it when it opens and closes.
    /// </summary>
    public interface IDialogCallbacks
    {
        void OnOpen();
        void OnClose();
    }
}
