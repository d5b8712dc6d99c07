/*
 * Contract for a command plugin that also supplies card-index menu operations and exposes the
 * command it wraps.
 */
using System.Collections.Generic;
using System.Windows.Input;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Common.Controls.Commands
{
    public interface ICommandPluginWithMenu:ICommandPlugin
    {
        IList<CardIndexMenuOperation> MenuItems { get; }
        ICommand WrappedCommand { get; }
    }
}
