/*
 * Wraps an ICommand as a renderer control plugin that turns the mouse and key gestures given to
 * its constructors into input bindings for the wrapped command. It can also hold the menu items of
 * a card index context menu.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.App.Interfaces.Commands;

namespace PrilaDex.Common.Controls.Commands
{
	public class RendererControlCommandWrapperPlugin<T> : CommandWrapperPlugin<T>, IInputCommandPlugin, ICommandPluginWithMenu
	{
		private readonly List<InputBinding> inputBindings = new List<InputBinding>();


		public RendererControlCommandWrapperPlugin(ICommand command, params InputGesture[] inputGestures) : base(command) => AssignInputBindings(inputGestures);

		public RendererControlCommandWrapperPlugin(ICommand command, Func<bool> isVisible, params InputGesture[] inputGestures) : base(command, isVisible) => AssignInputBindings(inputGestures);

		public RendererControlCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, params InputGesture[] inputGestures)
			: base(command, isVisible, isVisibleInContextMenu) => AssignInputBindings(inputGestures);

		public RendererControlCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, CardIndexContextMenu cardIndexContextMenu, params InputGesture[] inputGestures)
			: base(command, isVisible, isVisibleInContextMenu)
		{
			AssignInputBindings(inputGestures);
			// A null context menu is tolerated here and leaves MenuItems null, the same as the
			// constructors without a menu.
			menuItems = cardIndexContextMenu?.GetMenuItems();
		}


		/// <summary>Gets an enumerable collection of the registered <see cref="InputBinding"/>s which executes WrappedCommand.</summary>
		public IEnumerable<InputBinding> InputBindings => this.inputBindings;

		/// <summary>Gets or sets the name of the property which will be used as CommandParameter when executing the wrapped command via input gestures.</summary>
		public string CommandParameterProperyName { get; set; }


		/// <summary>
		/// Each MouseGesture becomes a MouseBinding and each KeyGesture a KeyBinding on the
		/// WrappedCommand value at construction time; other gesture types are skipped, and an
		/// explicit null array adds nothing.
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
		/// Exposes the base WrappedCommand through the menu interface.
		/// </summary>
		ICommand ICommandPluginWithMenu.WrappedCommand => this.WrappedCommand;


		private List<CardIndexMenuOperation> menuItems;
		/// <inheritdoc/>
		public IList<CardIndexMenuOperation> MenuItems => this.menuItems;
	}
}
