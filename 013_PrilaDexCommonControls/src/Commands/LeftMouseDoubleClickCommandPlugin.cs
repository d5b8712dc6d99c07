using System;
using System.Collections.Generic;
using System.Windows.Input;

using PrilaDex.App.Interfaces.Commands;

namespace PrilaDex.Common.Controls.Commands
{
	/// <summary>
	/// Binds the plugin itself, not a wrapped command, to a left double-click, so execution goes
	/// through the execute/canExecute delegates passed in.
	/// </summary>
	public class LeftMouseDoubleClickCommandPlugin<T> : BaseCommandPlugin<T>, IInputCommandPlugin
	{
		private readonly List<InputBinding> inputBindings;
		/// <summary>Gets an enumerable collection of the registered <see cref="InputBinding"/>s which executes WrappedCommand.</summary>
		public IEnumerable<InputBinding> InputBindings => this.inputBindings;

		/// <summary>Gets or sets the name of the property which will be used as CommandParameter when executing the wrapped command via input gestures.</summary>
		public string CommandParameterProperyName { get; set; }


		public LeftMouseDoubleClickCommandPlugin(Action<object> execute, Func<object, bool> canExecute) : base(execute, canExecute)
		{
			this.inputBindings = new List<InputBinding>();
			// Fixed gesture: no other gestures can be supplied through the constructor.
			this.inputBindings.Add(new MouseBinding(this, new MouseGesture(MouseAction.LeftDoubleClick)));
		}
	}
}
