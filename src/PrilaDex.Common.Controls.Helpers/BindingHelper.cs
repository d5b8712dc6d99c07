using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Controls.Converters;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Puts a command plugin's keyboard shortcuts on the list control, each with a parameter built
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
    }
}
