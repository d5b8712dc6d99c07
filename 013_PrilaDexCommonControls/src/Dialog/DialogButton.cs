/*
 * A button that carries the value the dialog returns when it is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Dialog
{
    public class DialogButton : Button
    {
        public object ClickResult { get; set; }
    }
}
