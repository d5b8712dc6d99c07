/*
 * An ItemsControl that, when its ItemsSource is set or cleared, takes each item implementing
 * IInputCommandPlugin and moves that plugin's InputBindings onto or off the control held in
 * MainControl. Each added binding gets its CommandParameter from a MultiBinding over a MainControl
 * property named by the plugin plus MainControl itself, joined by
 * DgcToParameterWithParentConverter. MainControl must be set before ItemsSource, because nothing
 * re-runs the wiring when MainControl changes.
 */
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Controls.Converters;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;


namespace PrilaDex.Common.Controls
{
    public class CustomToolbarButtonsGroup : ItemsControl
    {
        // Using a DependencyProperty as the backing store for MainControl.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MainControlProperty =
            DependencyProperty.Register("MainControl", typeof(Control), typeof(CustomToolbarButtonsGroup), 
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Makes WPF apply the default style keyed by this type rather than the one for
        /// ItemsControl.
        /// </summary>
        static CustomToolbarButtonsGroup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomToolbarButtonsGroup), new FrameworkPropertyMetadata(typeof(CustomToolbarButtonsGroup)));
        }

        public Control MainControl
        {
            get { return (Control)GetValue(MainControlProperty); }
            set { SetValue(MainControlProperty, value); }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // This tests the static registration field, not the MainControl value. A null
            // MainControl is caught inside the add and remove helpers, which then skip the plugin.
            if (MainControlProperty != null)
            {
                IEnumerable<IInputCommandPlugin> oldInputCommandCollection = null, newInputCommandCollection = null;
                if (oldValue != null)
                    oldInputCommandCollection = GetSubCollectionOfType<IInputCommandPlugin>(oldValue);
                if (newValue != null)
                    newInputCommandCollection = GetSubCollectionOfType<IInputCommandPlugin>(newValue);

                // Only one-sided changes act: null to a collection adds bindings, and a collection
                // to null removes them. A switch between two non-null sources touches no bindings
                // here.
                if (oldInputCommandCollection == null || newInputCommandCollection == null)
                {
                    if (oldInputCommandCollection == null && newInputCommandCollection != null)
                    {
                        foreach (var inputCommandEntry in newInputCommandCollection)
                        {
                            AddInputBindingToBindableProperiesSet(inputCommandEntry);
                        }
                    }
                    else if (newInputCommandCollection == null && oldInputCommandCollection != null)
                    {
                        foreach (var inputCommandEntry in oldInputCommandCollection)
                        {
                            RemoveInputBindingFromBindableProperiesSet(inputCommandEntry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A lazy filter that yields only the entries assignable to T; for example, [plugin,
        /// "text"] gives just the plugin. It returns an iterator even for an empty source, so the
        /// callers' null tests reflect only a null input.
        /// </summary>
        private IEnumerable<T> GetSubCollectionOfType<T>(IEnumerable enumerableCollection)
        {
            foreach (var entry in enumerableCollection)
            {
                if (entry is T)
                    yield return (T)entry;
            }
        }

        private void AddInputBindingToBindableProperiesSet(IInputCommandPlugin inputCommandPlugin)
        {
            if (inputCommandPlugin.InputBindings != null && MainControl != null)
            {
                foreach (InputBinding inputBindingEntry in inputCommandPlugin.InputBindings)
                {
                    // The parameter combines two values through the converter, so it follows both
                    // the named property and the control instance.
                    MultiBinding multiBindingParameter = new MultiBinding();
                    multiBindingParameter.Converter = new DgcToParameterWithParentConverter();

                    // With CommandParameterProperyName "SelectedItem" the path is
                    // MainControl.SelectedItem, resolved through this group as Source.
                    multiBindingParameter.Bindings.Add(new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(string.Format("MainControl.{0}", inputCommandPlugin.CommandParameterProperyName))
                    });

                    multiBindingParameter.Bindings.Add(new Binding
                    {
                        Source = this,
                        Path = new PropertyPath("MainControl")
                    });

                    BindingOperations.SetBinding(inputBindingEntry, InputBinding.CommandParameterProperty, multiBindingParameter);

                    // The same InputBinding instance goes into MainControl, which lets the remove
                    // helper later find it by reference.
                    MainControl.InputBindings.Add(inputBindingEntry);
                }
            }
        }

        private void RemoveInputBindingFromBindableProperiesSet(IInputCommandPlugin inputCommandPlugin)
        {
            if (inputCommandPlugin.InputBindings != null && MainControl != null)
            {
                foreach (InputBinding inputBindingEntry in inputCommandPlugin.InputBindings)
                {
                    // The Contains guard skips bindings that were never added to the current
                    // MainControl, for example after MainControl was reassigned.
                    if (MainControl.InputBindings.Contains(inputBindingEntry))
                        MainControl.InputBindings.Remove(inputBindingEntry);
                }
            }
        }
    }
}
