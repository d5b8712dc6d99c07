/*
 * Contract for plugins that contribute WPF input bindings and carry a settable command-parameter
 * property name.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace PrilaDex.Common.Controls.Commands
{
    public interface IInputCommandPlugin
    {
        IEnumerable<InputBinding> InputBindings { get; }

        string CommandParameterProperyName { get; set; }
    }
}
