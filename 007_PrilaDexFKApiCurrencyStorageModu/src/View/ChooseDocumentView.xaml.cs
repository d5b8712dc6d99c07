/*
 * Code-behind for a user control that takes its view model in the constructor, keeps it in a
 * read-only field and sets it as the binding data context.
 */
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
using System.Windows.Controls;

namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    /// <summary>
    /// Interaction logic for ChooseDocumentView.xaml
    /// </summary>
    public partial class ChooseDocumentView : System.Windows.Controls.UserControl
    {
        public readonly ChooseDocumentVM VM;
        public ChooseDocumentView(ChooseDocumentVM vm)
        {
            InitializeComponent();
            VM = vm;
            this.DataContext = VM;
        }
    }
}
