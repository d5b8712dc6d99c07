/*
 * Hosts a single control as window content and lets that control veto closing. When the window
 * closes without a DialogResult, an inner control that implements IAskBeforeClose is asked
 * CanClose, and a false answer cancels the close.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.SQL.DAL.AsyncQueryValidation;
using System.Windows.Controls;
using VmsAsyncQueryValidation = PrilaDex.Common.SQL.DAL.AsyncQueryValidation.AsyncQueryValidation;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for BaseWindowStyles.xaml
    /// </summary>
    public partial class BaseWindowStyles : DXWindow
    {
        public BaseWindowStyles()
        {
            InitializeComponent();
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
                

            IAskBeforeClose ask = this.InnerControl as IAskBeforeClose;

            // Closing by setting DialogResult skips the CanClose check.
            if (!this.DialogResult.HasValue && ask != null && !ask.CanClose())
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }
        public Control InnerControl
        {
            get { return Content as Control; }
            set
            {
                Content = value;
            }
        }


    }
}
