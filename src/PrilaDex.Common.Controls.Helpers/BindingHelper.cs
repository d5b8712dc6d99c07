using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Controls.Converters;
using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Puts the keyboard shortcuts of commands on a list control: a command plugin's, or those of
    /// the card index's context menu operations; a plugin's keyboard shortcuts on the list control, each with a parameter built
    /// from the list's named property and the list itself, so they fire while the list has focus.
    /// </summary>
    public static class BindingHelper
    {
        public static void AddInputBindingToListControl(IInputCommandPlugin inputCommandPlugin, UIElement listControl, ButtonItemsGroup group)
        {
            if (inputCommandPlugin?.InputBindings == null || listControl == null)
                return;

            foreach (InputBinding inputBinding in inputCommandPlugin.InputBindings)
            {
                if (listControl.InputBindings.Contains(inputBinding))
                    continue;

                var parameter = new MultiBinding { Converter = new DgcToParameterWithParentConverter() };
                parameter.Bindings.Add(string.IsNullOrEmpty(inputCommandPlugin.CommandParameterProperyName)
                    ? new Binding { Source = listControl }
                    : new Binding(inputCommandPlugin.CommandParameterProperyName) { Source = listControl });
                parameter.Bindings.Add(new Binding { Source = listControl });

                BindingOperations.SetBinding(inputBinding, InputBinding.CommandParameterProperty, parameter);
                listControl.InputBindings.Add(inputBinding);
            }
        }

        /// <summary>
        /// Puts the key gestures of the context menu's routed commands on the list control, so the
        /// shortcut runs the command while the list has focus; the command gets the list and
        /// <paramref name="parent"/> (the card index control) as its parameter.
        /// </summary>
        public static void AddMenuOperationsInputBindings(IEnumerable<CardIndexMenuOperation> operations, UIElement listControl, object parent)
        {
            if (operations == null || listControl == null)
                return;

            foreach (var operation in operations)
            {
                if (!(operation?.Command is RoutedCommand command))
                    continue;

                foreach (KeyGesture gesture in command.InputGestures.OfType<KeyGesture>())
                {
                    bool present = listControl.InputBindings.OfType<InputBinding>().Any(b => b.Command == command
                        && b.Gesture is KeyGesture g && g.Key == gesture.Key && g.Modifiers == gesture.Modifiers);
                    if (present)
                        continue;

                    var inputBinding = new InputBinding(command, gesture);
                    var parameter = new MultiBinding { Converter = new DgcToParameterWithParentConverter() };
                    parameter.Bindings.Add(new Binding { Source = listControl });
                    parameter.Bindings.Add(new Binding { Source = parent });
                    BindingOperations.SetBinding(inputBinding, InputBinding.CommandParameterProperty, parameter);
                    listControl.InputBindings.Add(inputBinding);
                }
            }
        }
    }
}
