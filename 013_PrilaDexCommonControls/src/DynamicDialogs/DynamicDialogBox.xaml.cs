/*
 * A dialog content control that passes a close request to anything subscribed through
 * IDialogResultInform, with true, and keeps the supplied object as Result for the caller.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using System;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.DynamicDialogs
{
    /// <summary>
    /// Interaction logic for DynamicDialogBox.xaml
    /// </summary>
    public partial class DynamicDialogBox : UserControl, IDialogResultInform
    {
        public object Result { get; private set; }

        private event Action<bool?> DialogResultSet;

        /// <summary>
        /// The explicit implementation forwards to the private event, so subscribers must hold the
        /// box as IDialogResultInform.
        /// </summary>
        event Action<bool?> IDialogResultInform.DialogResultSet
        {
            add { DialogResultSet += value; }
            remove { DialogResultSet -= value; }
        }

        public DynamicDialogBox()
        {
            InitializeComponent();
        }

        public void RequestForClosingDialog(object result)
        {
            this.DialogResultSet?.Invoke(true);
            this.Result = result;
        }
    }
}
