using System.Windows.Controls;

namespace PrilaDex.Common.Controls;

/// <summary>
///   Interaction logic for AddFilterControl.xaml.
/// </summary>
public partial class AddFilterControl : UserControl
{
    /// <summary>
    /// Loads the XAML; StackPanelContainer is null until this runs.
    /// </summary>
    public AddFilterControl() { InitializeComponent(); }
}
