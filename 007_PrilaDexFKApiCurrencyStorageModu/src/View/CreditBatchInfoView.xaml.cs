/*
 * Code-behind for a user control that receives its view model through the constructor, stores it
 * in a public field and sets it as the binding data context.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;

    /// <summary>
    /// Interaction logic for CreditBatchInfoView.xaml
    /// </summary>
    public partial class CreditBatchInfoView : System.Windows.Controls.UserControl
    {
        public CreditBatchInfoVM VM;

        public CreditBatchInfoView(CreditBatchInfoVM VM)
        {
            this.InitializeComponent();
            this.DataContext = this.VM = VM;
        }
    }
}
