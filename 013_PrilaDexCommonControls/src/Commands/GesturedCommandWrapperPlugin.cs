using System;
using System.Collections.Generic;
using System.Windows.Input;

using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Application;

namespace PrilaDex.Common.Controls.Commands
{
	/// <summary>
	/// Unlike the menu-capable wrappers, MenuItems here is a settable List, and this class does not
	/// implement ICommandPluginWithMenu.
	/// </summary>
	public class GesturedCommandWrapperPlugin<T> : CommandWrapperPlugin<T>, IInputCommandPlugin
	{
		readonly List<InputBinding> inputBindings = new List<InputBinding>();


		/// <summary>Gets an enumerable collection of the registered <see cref="InputBinding"/>s which executes WrappedCommand.</summary>
		public IEnumerable<InputBinding> InputBindings => this.inputBindings;

		/// <summary>Gets or sets the name of the property which will be used as CommandParameter when executing the wrapped command via input gestures.</summary>
		public string CommandParameterProperyName { get; set; }

		public List<CardIndexMenuOperation> MenuItems { get; set; }


		/// <param name="command">Command which will be wrapped.</param>
		public GesturedCommandWrapperPlugin(ICommand command) : base(command) { }

		/// <param name="command">Command which will be wrapped.</param>
		/// <param name="inputGesture">A single inputgesture.</param>
		public GesturedCommandWrapperPlugin(ICommand command, InputGesture inputGesture) : base(command)
		{
			if (inputGesture != null)
			{
				assignInputBindings(new[] { inputGesture });
			}
		}

		/// <param name="command">Command which will be wrapped.</param>
		/// <param name="inputGestures">Input gesturess.</param>
		public GesturedCommandWrapperPlugin(ICommand command, params InputGesture[] inputGestures) : base(command)
		{
			assignInputBindings(inputGestures);
		}

		/// <param name="command">Command which will be wrapped.</param>
		/// <param name="inputGesture">A single inputgesture.</param>
		public GesturedCommandWrapperPlugin(ICommand command, Func<bool> isVisible, InputGesture inputGesture) : base(command, isVisible)
		{
			if (inputGesture != null)
			{
				assignInputBindings(new[] { inputGesture });
			}
		}

		/// <param name="command">Command which will be wrapped.</param>
		/// <param name="inputGestures">Input gesturess.</param>
		public GesturedCommandWrapperPlugin(ICommand command, Func<bool> isVisible, params InputGesture[] inputGestures) : base(command, isVisible)
		{
			assignInputBindings(inputGestures);
		}

		/// <param name="command">Command which will be wrapped.</param>
		/// <param name="inputGesture">A single inputgesture.</param>
		public GesturedCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, InputGesture inputGesture) : base(command, isVisible, isVisibleInContextMenu)
		{
			if (inputGesture != null)
			{
				assignInputBindings(new[] { inputGesture });
			}
		}

		/// <param name="command">Command which will be wrapped.</param>
		/// <param name="inputGestures">Input gesturess.</param>
		public GesturedCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, params InputGesture[] inputGestures) : base(command, isVisible, isVisibleInContextMenu)
		{
			assignInputBindings(inputGestures);
		}

		/// <param name="command">Command which will be wrapped.</param>
		/// <param name="inputGestures">Input gesturess.</param>
		/// <param name="cardIndexContextMenu"></param>
		public GesturedCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, CardIndexContextMenu cardIndexContextMenu, params InputGesture[] inputGestures) : base(command, isVisible, isVisibleInContextMenu)
		{
			assignInputBindings(inputGestures);
			MenuItems = cardIndexContextMenu.GetMenuItems();
		}


		/// <summary>
		/// Mouse and key gestures become bindings to WrappedCommand. Any other gesture type is
		/// dropped without error.
		/// </summary>
		void assignInputBindings(IEnumerable<InputGesture> inputGestures)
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
	}
}
