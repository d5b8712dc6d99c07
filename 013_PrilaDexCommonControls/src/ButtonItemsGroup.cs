namespace PrilaDex.Common.Controls
{
    using Helpers;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;

    /// <inheritdoc />
    public class ButtonItemsGroup : ItemsControl
    {
        private UIElement listControl;

        static ButtonItemsGroup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonItemsGroup), new FrameworkPropertyMetadata(typeof(ButtonItemsGroup)));
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The list control comes from an attached property, so each time it changes the
            // existing items' shortcuts are attached to it.
            if (e.Property.Equals(CommandHelper.BindableCurrentItemSourceProperty))
            {
                listControl = (UIElement)GetValue(CommandHelper.BindableCurrentItemSourceProperty);
                RefreshBindings();
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Listens to changes in the ItemsSource to append keyboard bindings to the AssociatedObject (list control).
        /// </summary>
        /// <param name="oldValue">Old items source.</param>
        /// <param name="newValue">New items source.</param>
        protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            if (listControl != null)
            {
                IEnumerable<Commands.IInputCommandPlugin> inputCommandPluginsOld = null;
                IEnumerable<Commands.IInputCommandPlugin> inputCommandPluginsNew = null;

                // If we have any values in collections, we can get touch with them.
                if (oldValue != null)
                {
                    inputCommandPluginsOld = GetSubCollectionOfType<Commands.IInputCommandPlugin>(oldValue);
                }

                if (newValue != null)
                {
                    inputCommandPluginsNew = GetSubCollectionOfType<Commands.IInputCommandPlugin>(newValue);
                }

                // Bindings change only when one side is null: items appearing add shortcuts, items
                // removed drop them. Swapping one non-null collection for another changes nothing
                // here.
                if (inputCommandPluginsOld == null || inputCommandPluginsNew == null)
                {
                    // We have a new items and should register the click commands.
                    if (inputCommandPluginsOld == null && inputCommandPluginsNew != null)
                    {
                        foreach (var comPlugin in inputCommandPluginsNew)
                        {
                            // Shortcuts go onto the list control, not this group, so they fire
                            // while the list has keyboard focus.
                            BindingHelper.AddInputBindingToListControl(comPlugin, listControl, (ButtonItemsGroup)this);
                        }
                    }
                    else if (inputCommandPluginsNew == null && inputCommandPluginsOld != null)
                    {
                        foreach (var comPlugin in inputCommandPluginsOld)
                        {
                            // We do not have new items and we should remove the bindings.
                            RemoveInputBindingFromListControl(comPlugin);
                        }
                    }
                }
            }
        }

        internal void RefreshBindings()
        {
            // Called both when the list control is set and from OnPropertyChanged, so items
            // already present get bindings even if ItemsSource was set first.
            if (listControl != null && Items != null)
            {
                var inputCommandPlugins = GetSubCollectionOfType<Commands.IInputCommandPlugin>(Items);
                if (inputCommandPlugins != null)
                {
                    foreach (var comPlugin in inputCommandPlugins)
                    {
                        BindingHelper.AddInputBindingToListControl(comPlugin, listControl, (ButtonItemsGroup)this);
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the sub collection as select all properties with name "Command".
        /// </summary>
        /// <typeparam name="T">Types of objects to get from a specified collection.</typeparam>
        /// <param name="enumerableCollection">Collection of objects.</param>
        /// <returns>Collection of objects</returns>
        private static IEnumerable<T> GetSubCollectionOfType<T>(System.Collections.IEnumerable enumerableCollection)
        {
            // Every item must have a public property named Command, or GetProperty returns null
            // and the call throws; a non-null value of another type fails the cast to T.
            foreach (var o in enumerableCollection)
            {
                // Evaluated lazily, so an exception surfaces only when the caller enumerates.
                var obj = (T)o.GetType().GetProperty("Command").GetValue(o, null);
                // Items whose Command is null are skipped.
                if (obj != null)
                {
                    yield return obj;
                }
            }
        }

        private void RemoveInputBindingFromListControl(Commands.IInputCommandPlugin inputCommandPlugin)
        {
            if (inputCommandPlugin.InputBindings != null && listControl != null)
            {
                foreach (var binding in inputCommandPlugin.InputBindings)
                {
                    // Only bindings this plugin actually put on the list are removed; others on
                    // the list are left in place.
                    if (listControl.InputBindings.Contains(binding))
                    {
                        listControl.InputBindings.Remove(binding);
                    }
                }
            }
        }
    }
}
