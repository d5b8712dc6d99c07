/*
 * Code-behind for a user control that takes its view model in the constructor, keeps it in a
 * read-only field and sets it as the binding data context.
 */
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;

using System.Windows.Controls;

namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
	/// <summary>
	/// Interaction logic for RatesCorrectionParametersView.xaml
	/// </summary>
	public partial class RatesCorrectionParametersView : System.Windows.Controls.UserControl
	{
		public readonly RatesCorrectionParametersVM VM;

		public RatesCorrectionParametersView(RatesCorrectionParametersVM vm)
		{
			InitializeComponent();
			VM = vm;
			this.DataContext = VM;
		}
	}
}
