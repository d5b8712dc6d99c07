/*
 * Code-behind that only loads this user control's XAML.
 */
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Views
{
    public partial class CppStylesContainer : UserControl
    {
        public CppStylesContainer()
        {
            InitializeComponent();
        }
    }
}
