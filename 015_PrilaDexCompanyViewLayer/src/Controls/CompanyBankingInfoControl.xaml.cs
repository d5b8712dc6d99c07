/*
 * Keeps the bank accounts grid layout across hide and show. When the control becomes hidden, the
 * layout is serialized to a memory stream and handed to a CompanyDataViewModel under the control's
 * type name. When it becomes visible again, any stored layout is read back and applied. Nothing is
 * saved or restored unless DataContext is a CompanyDataViewModel. A button copies the visible rows
 * to the clipboard.
 */
using PrilaDex.Company.ApplicationLayer.ViewModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for CompanyBankingInfoControl.xaml
    /// </summary>
    public partial class CompanyBankingInfoControl : UserControl
    {
     
        public CompanyBankingInfoControl()
        {
            InitializeComponent();
            this.IsVisibleChanged += CompanyBankingInfoControl_IsVisibleChanged;

        }

        private void CompanyBankingInfoControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                RestoreGridLayout();
            }
            else
            {
                SaveGridLayout();
            }
        }

        private void SaveGridLayout()
        {
            if (this.DataContext != null && this.DataContext is CompanyDataViewModel)
            {
                var dataContext = (CompanyDataViewModel)this.DataContext;

                // zapisanie ustawień gridu
                using (MemoryStream ms = new MemoryStream())
                {
                    // The stream is disposed when the using block ends, so SaveSettings has to be
                    // done with its contents before it returns.
                    BankAccountsGrid.SaveLayoutToStream(ms);
                    dataContext.SaveSettings(this.GetType().Name, ms);
                }
            }
        }

        private void RestoreGridLayout()
        {
            if (this.DataContext != null && this.DataContext is CompanyDataViewModel)
            {
                var dataContext = (CompanyDataViewModel)this.DataContext;

                //przywrócenie ustawień gridu
                if (dataContext.IsExistSettings(this.GetType().Name))
                {
                    MemoryStream ms;
                    // The key is the type name, the same one SaveGridLayout writes, so both
                    // methods must keep using this.GetType().Name.
                    dataContext.ReadSettings(this.GetType().Name, out ms);

                    BankAccountsGrid.RestoreLayoutFromStream(ms);

                    if (ms != null)
                    {
                        ms.Close();
                    }
                }
            }
        }

        private void CopyToClipboardButton_Click(object sender, RoutedEventArgs e)
        {
            BankAccountsGrid.CopyRangeToClipboard(0, BankAccountsGrid.VisibleRowCount - 1);
        }

    }
}
