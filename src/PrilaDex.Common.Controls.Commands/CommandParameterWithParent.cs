namespace PrilaDex.Common.Controls.Commands
{
    /// <summary>
    /// Command parameter built by the toolbar and command-button groups: the bound value
    /// (usually the current record id) together with the control it came from, so that a
    /// handler can also ask the parent for the selected rows or the id list.
    /// </summary>
    public class CommandParameterWithParent
    {
        public CommandParameterWithParent(object parameter, object parent)
        {
            Parameter = parameter;
            Parent = parent;
        }

        public object Parameter { get; }

        public object Parent { get; }
    }
}
