/*
 * Wraps an ICommand as a card index plugin, turning the mouse and key gestures passed to each
 * constructor into input bindings that invoke the wrapped command, and optionally holding the menu
 * items of a card index context menu. Two subclasses extend it. One raises a ShowMenuEvent change
 * notification whenever the value source reports a ShowMenu change. The other follows toggle
 * button state published through a Prism event aggregator and drops its subscription once the
 * matching button reports that it was destroyed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using PrilaDex.App.Interfaces.Commands;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces.CardIndex;

using Prism.Events;

namespace PrilaDex.Common.Controls.Commands
{
	public class CardIndexCommandWrapperPlugin<T> : CommandWrapperPlugin<T>, IInputCommandPlugin, ICommandPluginWithMenu
	{
		/// <summary>
		/// Protected so subclasses can read the bindings; it is filled only during construction by
		/// AssignInputBindings.
		/// </summary>
		protected readonly List<InputBinding> inputBindings = new List<InputBinding>();


		public CardIndexCommandWrapperPlugin(ICommand command , params InputGesture[] inputGestures) : base(command) => AssignInputBindings(inputGestures);
		public CardIndexCommandWrapperPlugin(ICommand command, Func<bool> isVisible, params InputGesture[] inputGestures) : base(command, isVisible) => AssignInputBindings(inputGestures);
		public CardIndexCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, params InputGesture[] inputGestures) : base(command, isVisible, isVisibleInContextMenu) => AssignInputBindings(inputGestures);
		/// <summary>
		/// The only constructor that fills the menu items, so with the other three MenuItems stays
		/// null.
		/// </summary>
		public CardIndexCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, CardIndexContextMenu cardIndexContextMenu, params InputGesture[] inputGestures) : base(command, isVisible, isVisibleInContextMenu)
		{
			AssignInputBindings(inputGestures);
			menuItems = cardIndexContextMenu.GetMenuItems();
		}


		/// <summary>Gets an enumerable collection of the registered <see cref="InputBinding"/>s which executes WrappedCommand.</summary>
		public IEnumerable<InputBinding> InputBindings => this.inputBindings;

		/// <summary>Gets or sets the name of the property which will be used as CommandParameter when executing the wrapped command via input gestures.</summary>
		public string CommandParameterProperyName { get; set; }


		/// <summary>
		/// Each MouseGesture becomes a MouseBinding and each KeyGesture a KeyBinding, both
		/// targeting the WrappedCommand value at construction time; any other gesture type is
		/// skipped. Passing no gestures gives an empty params array and no bindings, and an
		/// explicit null array returns at once.
		/// </summary>
		private void AssignInputBindings(IEnumerable<InputGesture> inputGestures)
		{
			if (inputGestures == null)
			{
				return;
			}

			foreach (InputGesture gesture in inputGestures)
			{
				if (gesture is MouseGesture mouseGesture)
				{
					this.inputBindings.Add(new MouseBinding(this.WrappedCommand, mouseGesture));
				}
				else if (gesture is KeyGesture keyGesture)
				{
					this.inputBindings.Add(new KeyBinding(this.WrappedCommand, keyGesture));
				}
			}
		}
		/// <summary>
		/// Explicit implementation that exposes the base WrappedCommand through the menu interface.
		/// </summary>
		ICommand ICommandPluginWithMenu.WrappedCommand => this.WrappedCommand;

		private List<CardIndexMenuOperation> menuItems;
		/// <inheritdoc/>
		public IList<CardIndexMenuOperation> MenuItems => this.menuItems;
	}


	/// <summary>
	/// Turns ShowMenu changes on the value source into a counter that views can bind to.
	/// </summary>
	public class CardIndexCommandWrapperPluginWithMenu<T> : CardIndexCommandWrapperPlugin<T>
	{
		public CardIndexCommandWrapperPluginWithMenu(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, CardIndexContextMenu cardIndexContextMenu, params InputGesture[] inputGestures) : base(command, isVisible, isVisibleInContextMenu, cardIndexContextMenu, inputGestures)
		{
		}

		/// <inheritdoc />
		protected override void WrapperValueSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.WrapperValueSource_PropertyChanged(sender, e);

			// Only a change to ShowMenu reported by a CommandWrapperPluginValueSource counts; all
			// other notifications are handled by the base alone.
			if (sender is CommandWrapperPluginValueSource && e.PropertyName == nameof(CommandWrapperPluginValueSource.ShowMenu))
			{
				// The number itself carries no meaning; each increment produces a fresh
				// PropertyChanged on ShowMenuEvent, so two ShowMenu requests in a row still notify
				// twice.
				this.ShowMenuEvent++;
			}
		}

		private int showMenuEvent;
		public int ShowMenuEvent
		{
			get { return this.showMenuEvent; }
			set
			{
				this.showMenuEvent = value;
				this.FirePropertyChanged(nameof(ShowMenuEvent));
			}
		}
	}


	/// <summary>
	/// Marks itself as stateful and mirrors the state of the toggle button whose StateParameterName
	/// matches its own.
	/// </summary>
	public class CardIndexCommandWrapperPluginWithToggleButton<T> : CardIndexCommandWrapperPlugin<T>
	{
		private EventPubSubManager SignalManager;

		public CardIndexCommandWrapperPluginWithToggleButton(IEventAggregator eventAggregator, ICommand command, Func<bool> isVisible, params InputGesture[] inputGestures)
			: base(command, isVisible, inputGestures)
		{
			this.HasState = true;

			// The subscription is made only when a manager was created, so with no manager the
			// plugin never updates its state.
			this.SignalManager = EventPubSubManager.Create(eventAggregator);
			this.SignalManager?.Subscribe<ToggleButtonStateEvent>(value => this.ToggleButtonState_Update(value));
		}

		private void ToggleButtonState_Update(ToggleButtonStateEvent obj)
		{
			// Every plugin receives every ToggleButtonStateEvent, so events for other buttons are
			// ignored by name; string.Equals also treats two null names as a match.
			if (!string.Equals(this.StateParameterName, obj.StateParameterName))
			{
				return;
			}

			// StateChanged and ManagerChanged both copy the published value into State; Destroyed
			// ends the subscription, and any other state is ignored.
			switch (obj.State)
			{
				case ToggleButtonStateChange.StateChanged:
				case ToggleButtonStateChange.ManagerChanged:
					this.State = obj.Value;
					break;

				case ToggleButtonStateChange.Destroyed:
					this.Cleanup();
					break;
			}
		}
		private void Cleanup()
		{
			if (this.SignalManager != null)
			{
				// Unsubscribes, clears the field and then disposes the manager at the end of the
				// using block, so a second Destroyed event finds null and does nothing.
				using (this.SignalManager)
				{
					this.SignalManager.Unsubscribe();
					this.SignalManager = null;
				}
			}
		}
	}
}
