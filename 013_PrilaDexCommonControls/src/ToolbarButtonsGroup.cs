/*
 * An ItemsControl that, when its ItemsSource is set or cleared, takes each IInputCommandPlugin
 * item and adds its InputBindings to, or removes them from, the InputBindings collection of the
 * IBindableProperiesSet held in BindableProperiesSet. Each added binding's CommandParameter comes
 * from a MultiBinding over the set itself and one of its properties, named by the plugin, joined
 * by DgcToParameterWithParentConverter. BindableProperiesSet has no change callback, so it must be
 * assigned before ItemsSource for any binding to be added.
 */
using PrilaDex.App.Interfaces.BindableProperties;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Controls.Converters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace PrilaDex.Common.Controls
{
    public class ToolbarButtonsGroup : ItemsControl
    {
        // Using a DependencyProperty as the backing store for BindableProperiesSet.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BindableProperiesSetProperty =
            DependencyProperty.Register("BindableProperiesSet", typeof(IBindableProperiesSet), typeof(ToolbarButtonsGroup),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Lets WPF find the default style keyed by ToolbarButtonsGroup.
        /// </summary>
        static ToolbarButtonsGroup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolbarButtonsGroup), new FrameworkPropertyMetadata(typeof(ToolbarButtonsGroup)));
        }

        public IBindableProperiesSet BindableProperiesSet
        {
            get { return (IBindableProperiesSet)GetValue(BindableProperiesSetProperty); }
            set { SetValue(BindableProperiesSetProperty, value); }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // With no BindableProperiesSet the whole method does nothing. The helpers also test it
            // again on their own.
            if (BindableProperiesSet != null)
            {
                IEnumerable<IInputCommandPlugin> oldInputCommandCollection = null, newInputCommandCollection = null;
                if (oldValue != null)
                    oldInputCommandCollection = GetSubCollectionOfType<IInputCommandPlugin>(oldValue);
                if (newValue != null)
                    newInputCommandCollection = GetSubCollectionOfType<IInputCommandPlugin>(newValue);

                // Acts only on one-sided changes: null to a collection adds bindings, and a
                // collection to null removes them. A swap between two non-null sources leaves
                // bindings as they are.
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
        /// Lazily yields the entries assignable to T; for example, [plugin, 42] gives only the
        /// plugin. The result is never null, so the null tests above reflect only a null source.
        /// </summary>
        private IEnumerable<T> GetSubCollectionOfType<T>(IEnumerable enumerableCollection)
        {
            foreach(var entry in enumerableCollection)
            {
                if (entry is T)
                    yield return (T)entry;
            }
        }
        
        private void AddInputBindingToBindableProperiesSet(IInputCommandPlugin inputCommandPlugin)
        { 
            if (inputCommandPlugin.InputBindings != null && BindableProperiesSet != null)
            {
                foreach (InputBinding inputBindingEntry in inputCommandPlugin.InputBindings)
                {
                    // The converter receives two values in order: first the named property's
                    // value, then the set itself.
                    MultiBinding multiBindingParameter = new MultiBinding();
                    multiBindingParameter.Converter = new DgcToParameterWithParentConverter();

                    // With CommandParameterProperyName "Selection" the path is
                    // BindableProperiesSet.Selection, resolved through this group as Source.
                    multiBindingParameter.Bindings.Add(new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(string.Format("BindableProperiesSet.{0}", inputCommandPlugin.CommandParameterProperyName))
                    });

                    multiBindingParameter.Bindings.Add(new Binding
                    {
                        Source = this,
                        Path = new PropertyPath("BindableProperiesSet")
                    });

                    BindingOperations.SetBinding(inputBindingEntry, InputBinding.CommandParameterProperty, multiBindingParameter);

                    // The same InputBinding instance is added to the set, and the remove helper
                    // later matches it by reference.
                    BindableProperiesSet.InputBindings.Add(inputBindingEntry);
                }
            }
        }

        private void RemoveInputBindingFromBindableProperiesSet(IInputCommandPlugin inputCommandPlugin)
        {
            if (inputCommandPlugin.InputBindings != null && BindableProperiesSet != null)
            {
                foreach (InputBinding inputBindingEntry in inputCommandPlugin.InputBindings)
                {
                    // Contains guards against entries that are not in this set, such as ones added
                    // to a different set earlier.
                    if (BindableProperiesSet.InputBindings.Contains(inputBindingEntry))
                        BindableProperiesSet.InputBindings.Remove(inputBindingEntry);
                }
            }
        }
    }
}
