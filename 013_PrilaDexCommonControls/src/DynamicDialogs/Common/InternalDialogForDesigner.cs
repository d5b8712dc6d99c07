/*
 * Provides sample dialog content for the internal dialog control: an information message, OK and
 * Cancel actions, and a dynamic panel with a Progress button, a percentage label and a progress
 * bar. Each press of Progress advances a shared progress value that drives both the bar and the
 * label. Only after the value reaches 100 does the next press enable OK, whose click returns that
 * value.
 */
using System;
using System.Collections.ObjectModel;

using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Progress;
using PrilaDex.Common.Controls.DynamicDialogs.ViewModels;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Controls.DynamicDialogs.Common
{
	/// <summary>
	///     Klasa wykorzystywana jako DataContext kontrolki wyświetlającej dialog dla okien wewnętrznych.
	/// </summary>
	internal class InternalDialogForDesigner : DialogDefinitionViewModel<double?>
	{
		private readonly ButtonDefinition okButtonDefinition;
		private readonly ButtonDefinition cancelButtonDefinition;
		private readonly ButtonDefinition updateProgressButtonDefinition;

		private readonly AdditionalMessageDefinition progressBarValueDefinition;
		private readonly ProgressBarDefinition progressBarDefinition;

		/// <summary>
		/// Shared by the OK click handler and UpdateProgress; ranges from 0 to 100.
		/// </summary>
		private double progress;
		public InternalDialogForDesigner()
		{
			// OK starts disabled and returns the current progress as the dialog's double? result.
			this.okButtonDefinition = new ButtonDefinition("OK")
				.SetDefault(true)
				.OnClick(x => this.progress)
				.SetDisabled(true)
				.SetStyle(DialogButtonStyle.Primary);
			this.cancelButtonDefinition = new ButtonDefinition("Cancel")
				.SetCancel(true);
			this.ActionsPanel = new ObservableCollection<IActionElementDefinition> { this.okButtonDefinition, this.cancelButtonDefinition };

			this.updateProgressButtonDefinition = new ButtonDefinition("Progress")
				.OnClick(x => this.UpdateProgress());
			// The label formats its first parameter as a percentage, so it is given a fraction of
			// 1 rather than a value out of 100.
			this.progressBarValueDefinition = new AdditionalMessageDefinition("{0:P}", 0);
			this.progressBarDefinition = new ProgressBarDefinition();
			this.DynamicActionsPanel = new ObservableCollection<IActionElementDefinition> { this.updateProgressButtonDefinition, this.progressBarValueDefinition, this.progressBarDefinition };

			this.MessagePanel = new MessageDefinition(MessageType.Information, "Nowa treść wiadomości");
			this.Title = "Internals";
		}

		private void UpdateProgress()
		{
			// Reaching 100 does not switch the buttons by itself; the switch happens on the next
			// press.
			if (this.progress >= 100)
			{
				this.updateProgressButtonDefinition.SetDisabled(true);
				this.okButtonDefinition.SetDisabled(false);
				return;
			}

			// Grows geometrically: 0 becomes 0.28, then 0.672, then about 1.22, and so on until it
			// is capped at 100.
			this.progress = Math.Min((0.2d + this.progress) * 1.4, 100d);
			// The bar gets the truncated whole number, so it stays at 0 until progress reaches 1.
			this.progressBarDefinition.SetProgressValue((int)this.progress);
			this.progressBarValueDefinition.SetParameterValue(0, this.progress / 100d);
		}
	}
}
