/*
 * Wraps a command as a plugin and also exposes it as a WPF mouse binding, so a left double-click
 * runs the same command.
 */
using System.Collections.Generic;
using System.Windows.Input;
using PrilaDex.App.Interfaces.Commands;

namespace PrilaDex.Common.Controls.Commands
{
    public class LeftMouseDoubleClickCommandWrapperPlugin<T> : CommandWrapperPlugin<T>, IInputCommandPlugin
    {

        public IEnumerable<InputBinding> InputBindings => inputBindings;

        public string CommandParameterProperyName { get; set; }

        private List<InputBinding> inputBindings = new List<InputBinding>();

        public LeftMouseDoubleClickCommandWrapperPlugin(ICommand command):
            base(command)
        {
            // The constructor creates the only binding this class ever adds.
            inputBindings.Add(new MouseBinding(command, new MouseGesture(MouseAction.LeftDoubleClick)));
        }
    }
}
