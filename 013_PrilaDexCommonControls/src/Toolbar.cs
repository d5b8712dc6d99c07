/*
 * An ItemsControl that moves the InputBindings of its IInputCommandPlugin items onto the Owner
 * element and binds each binding's CommandParameter to this toolbar's InputCommandsParameter.
 * Wiring happens on two paths. OnItemsSourceChanged runs when a source is set or cleared while
 * Owner is non-null, and OnOwnerChanged calls RefreshBindings to add the bindings of the current
 * Items to the new Owner. So Owner may be assigned before or after the items. Clearing ItemsSource
 * removes bindings from whichever Owner is in place at that moment.
 */
using PrilaDex.Common.Controls.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace PrilaDex.Common.Controls
{
    public class Toolbar : ItemsControl
    {
        // Using a DependencyProperty as the backing store for Owner.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty OwnerProperty =
            DependencyProperty.Register("Owner", typeof(UIElement), typeof(Toolbar), 
                new FrameworkPropertyMetadata(null, 
                    FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender, 
                        new PropertyChangedCallback(OnOwnerChanged)));

        // Using a DependencyProperty as the backing store forInputCommandsParameter.This enables animation, styling, binding, etc...
        public static readonly DependencyProperty InputCommandsParameterProperty =
            DependencyProperty.Register("InputCommandsParameter", typeof(object), typeof(Toolbar), 
                new FrameworkPropertyMetadata(null, 
                    FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Points WPF at the default style keyed by Toolbar instead of the one for ItemsControl.
        /// </summary>
        static Toolbar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Toolbar), new FrameworkPropertyMetadata(typeof(Toolbar)));
        }

        public UIElement Owner
        {
            get { return (UIElement)GetValue(OwnerProperty); }
            set { SetValue(OwnerProperty, value); }
        }

        /// <summary>
        /// Runs on every Owner change, including a change to null, where RefreshBindings does
        /// nothing. It only adds bindings to the new Owner and leaves any bindings added to a
        /// previous Owner in place.
        /// </summary>
        private static void OnOwnerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var csVio = d as Toolbar;
            if (csVio != null)
            {
                csVio.RefreshBindings();
            }
        }

        /// <summary>
        /// Every added InputBinding receives this value as its CommandParameter. Because the value
        /// is bound rather than copied, later changes reach those bindings.
        /// </summary>
        public object InputCommandsParameter
        {
            get { return GetValue(InputCommandsParameterProperty); }
            set { SetValue(InputCommandsParameterProperty, value); }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            if (Owner != null)
            {
                IEnumerable<IInputCommandPlugin> oldInputCommandCollection = null, newInputCommandCollection = null;
                if (oldValue != null)
                    oldInputCommandCollection = GetSubCollectionOfType<IInputCommandPlugin>(oldValue);
                if (newValue != null)
                    newInputCommandCollection = GetSubCollectionOfType<IInputCommandPlugin>(newValue);

                // Only a null-to-collection change adds bindings, and only a collection-to-null
                // change removes them. Replacing one non-null source with another changes no
                // bindings here.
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
        /// A lazy filter that yields only the entries assignable to T. It never returns null, even
        /// for an empty source.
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
            if (inputCommandPlugin.InputBindings != null && Owner != null)
            {
                foreach (InputBinding inputBindingEntry in inputCommandPlugin.InputBindings)
                {
                    // The parameter is bound to this toolbar, not to Owner, so every plugin's
                    // commands receive the same InputCommandsParameter value.
                    Binding bindingCommandParameter = new Binding
                    {
                        Source = this,
                        Path = new PropertyPath("InputCommandsParameter")
                    };

                    BindingOperations.SetBinding(inputBindingEntry, InputBinding.CommandParameterProperty, bindingCommandParameter);

                    // The same instance is added to Owner, so the remove helper and Contains can
                    // find it by reference.
                    Owner.InputBindings.Add(inputBindingEntry);
                }
            }
        }

        private void RemoveInputBindingFromBindableProperiesSet(IInputCommandPlugin inputCommandPlugin)
        {
            if (inputCommandPlugin.InputBindings != null && Owner != null)
            {
                foreach (InputBinding inputBindingEntry in inputCommandPlugin.InputBindings)
                {
                    // Skips entries not present on the current Owner, such as ones added before
                    // Owner was changed.
                    if (Owner.InputBindings.Contains(inputBindingEntry))
                        Owner.InputBindings.Remove(inputBindingEntry);
                }
            }
        }

        /// <summary>
        /// Reads Items, which covers both items from ItemsSource and items added directly. It
        /// removes nothing first.
        /// </summary>
        internal void RefreshBindings()
        {
            if (Owner != null && Items != null)
            {
                var inputComnandPluginColl = GetSubCollectionOfType<IInputCommandPlugin>(Items);

                if (inputComnandPluginColl != null)
                {
                    foreach (IInputCommandPlugin inputCommandPlugin in inputComnandPluginColl)
                    {
                        AddInputBindingToBindableProperiesSet(inputCommandPlugin);
                    }
                }
            }
        }
    }
}
