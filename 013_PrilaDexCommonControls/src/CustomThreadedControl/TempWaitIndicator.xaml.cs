/*
 * Silences missing-XML-doc warnings for this code-behind, which only loads its XAML.
 */
#pragma warning disable CS1591

namespace PrilaDex.Common.Controls.CustomThreadedControl
{
    public partial class TempWaitIndicator
    {
        public TempWaitIndicator()
        {
            InitializeComponent();
        }
    }
}
