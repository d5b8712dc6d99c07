/*
 * A user control that shows a warning, a statement and a checkbox caption taken from its own
 * properties, and reports its outcome through Result, which stays No unless the Yes handler runs
 * before the hosting window closes.
 */
using PrilaDex.Common.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for AdditionalConfirmDialog.xaml
    /// </summary>
    public partial class AdditionalConfirmDialog : UserControl
    {
        #region Constructors
        public AdditionalConfirmDialog()
        {
            InitializeComponent();
            // With the control as its own data context, the XAML binds straight to the properties
            // below; they raise no change notification, so set them before the control is shown.
            this.DataContext = this;
        }
        #endregion

        #region Properties 
        public string WarningText { get; set; }

        public string StatementText { get; set; }

        public string CheckBoxText { get; set; }

        public bool? Confirmed { get; set; } = false;

        /// <summary>
        /// Closing the window any way other than the Yes handler leaves this at No.
        /// </summary>
        public MessageResult Result { get; set; } = MessageResult.No;
        #endregion

        #region Private Members

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageResult.Yes;
            Window.GetWindow(this).Close();
        }
        #endregion
    }
}
