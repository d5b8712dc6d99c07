/*
 * Keeps the input bindings of the group's command items registered on a shared properties set.
 * Items that implement IInputCommandPlugin contribute their InputBindings. Each binding gets its
 * CommandParameter bound, through a converter, to the set and its CurrentItemId, and is then added
 * to the set's InputBindings. Assigning the set registers every current item again, and changing
 * ItemsSource adds or removes registrations.
 */
using PrilaDex.App.Interfaces.BindableProperties;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Controls.Converters;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Binding=System.Windows.Data.Binding;
using InputBinding=System.Windows.Input.InputBinding;
using MultiBinding=System.Windows.Data.MultiBinding;
using PropertyPath=System.Windows.PropertyPath;
using BindingOperations=System.Windows.Data.BindingOperations;

namespace PrilaDex.Common.Controls
{
	public class CommandButtonsGroup : ItemsControl
	{
        static CommandButtonsGroup()
        {
            // Any new value, including null, runs OnBindablePropertiesChanged; RefreshBindings
            // then does nothing when the set is null.
            BindableProperiesSetProperty = DependencyProperty.Register("BindableProperiesSet", typeof(IBindableProperiesSet),
                                            typeof(CommandButtonsGroup), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnBindablePropertiesChanged)));
            // Makes WPF look up the default style keyed by this type instead of the inherited
            // ItemsControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommandButtonsGroup), new FrameworkPropertyMetadata(typeof(CommandButtonsGroup)));
        }

        private static void OnBindablePropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CommandButtonsGroup commandButtonsGroup = d as CommandButtonsGroup;
			if (commandButtonsGroup != null)
			{
				commandButtonsGroup.RefreshBindings();
			}
        }

        public static readonly DependencyProperty BindableProperiesSetProperty;

        public IBindableProperiesSet BindableProperiesSet
		{
			get { return (IBindableProperiesSet)GetValue(BindableProperiesSetProperty); }
			set { SetValue(BindableProperiesSetProperty, value); }
		}

	    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
	    {
		    base.OnItemsSourceChanged(oldValue, newValue);

			// Without a set there is nowhere to register bindings, so source changes are ignored
			// here; RefreshBindings registers these items once a set is assigned.
			if (BindableProperiesSet != null)
			{
				IEnumerable<IInputCommandPlugin> oldInputCommandPluginCollection = null;
				IEnumerable<IInputCommandPlugin> inputCommandPluginCollection = null;

				if (oldValue != null)
				{
					oldInputCommandPluginCollection = GetSubCollectionOfType<IInputCommandPlugin>(oldValue);
				}

				if (newValue != null)
				{
					inputCommandPluginCollection = GetSubCollectionOfType<IInputCommandPlugin>(newValue);
				}

				// GetSubCollectionOfType never returns null, so a collection is null only when its
				// source was null: bindings are added only when going from no source to one and
				// removed only when going from one to none, and replacing one non-null source with
				// another changes nothing here.
				if (oldInputCommandPluginCollection == null || inputCommandPluginCollection == null)
				{
					if (oldInputCommandPluginCollection == null && inputCommandPluginCollection != null)
					{
						foreach (IInputCommandPlugin inputCommandPlugin in inputCommandPluginCollection)
						{
							this.AddInputBindingToBindableProperiesSet(inputCommandPlugin);
						}
					}
					else if (inputCommandPluginCollection == null && oldInputCommandPluginCollection != null)
					{
						foreach (IInputCommandPlugin inputCommandPlugin in oldInputCommandPluginCollection)
						{
							this.RemoveInputBindingFromBindableProperiesSet(inputCommandPlugin);
						}
					}
				}
			}
	    }

	    /// <summary>
	    /// Adds bindings for every command item now in Items to the present set; it removes nothing
	    /// from a set assigned before.
	    /// </summary>
	    internal void RefreshBindings()
		{
			if (BindableProperiesSet != null && Items != null)
			{
				IEnumerable<IInputCommandPlugin> inputCommandPluginCollection = GetSubCollectionOfType<IInputCommandPlugin>(Items);

				if (inputCommandPluginCollection != null)
				{
					foreach (IInputCommandPlugin inputCommandPlugin in inputCommandPluginCollection)
					{
						this.AddInputBindingToBindableProperiesSet(inputCommandPlugin);
					}
				}
			}
		}

		/// <summary>
		/// Lazy filter: items are tested only as the caller enumerates, so the result reflects the
		/// collection at that moment; an ItemsSource holding two plugins and one string yields just
		/// the two plugins.
		/// </summary>
		private static IEnumerable<T> GetSubCollectionOfType<T>(IEnumerable enumerableCollection)
		{
			foreach (object collectionItem in enumerableCollection)
			{
				if (collectionItem is T)
				{
					yield return (T)collectionItem;
				}
			}
		}

		private void AddInputBindingToBindableProperiesSet(IInputCommandPlugin inputCommandPlugin)
		{
			if (inputCommandPlugin.InputBindings != null && BindableProperiesSet != null)
			{
				foreach (InputBinding inputBinding in inputCommandPlugin.InputBindings)
				{
					// A new MultiBinding per InputBinding; the converter receives the set and its
					// CurrentItemId, in that order, and produces the command parameter.
					MultiBinding multiBinding = new MultiBinding();
					multiBinding.Converter = new CardIndexCommandParameterConverter();

					// An explicit Source of this control makes both paths resolve against it
					// rather than against any data context.
					multiBinding.Bindings.Add(new Binding()
											  {
												  Source = this,
												  Path = new PropertyPath("BindableProperiesSet")
											  });

					// Binding the nested CurrentItemId path lets the parameter be recomputed when
					// the current item changes, provided the set raises change notification for
					// it.
					multiBinding.Bindings.Add(new Binding()
											  {
												  Source = this,
												  Path = new PropertyPath("BindableProperiesSet.CurrentItemId")
											  });

					// SetBinding replaces any earlier CommandParameter binding, so a re-added
					// InputBinding follows this control's current set.
					BindingOperations.SetBinding(inputBinding, InputBinding.CommandParameterProperty, multiBinding);
					// The plugin's own InputBinding instance is added, not a copy, so the removal
					// path can find it by reference.
					BindableProperiesSet.InputBindings.Add(inputBinding);
				}
			}
		}

		private void RemoveInputBindingFromBindableProperiesSet(IInputCommandPlugin inputCommandPlugin)
		{
			if (inputCommandPlugin.InputBindings != null && BindableProperiesSet != null)
			{
				foreach (InputBinding inputBinding in inputCommandPlugin.InputBindings)
				{
					// Only bindings still present are removed, so a plugin whose bindings were
					// never added leaves the set unchanged.
					if (BindableProperiesSet.InputBindings.Contains(inputBinding))
					{
						BindableProperiesSet.InputBindings.Remove(inputBinding);
					}
				}
			}
		}
    }
}
