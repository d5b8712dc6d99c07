using System.Windows.Forms;

namespace Symfonia.Common.UI.Controls
{
    /// <summary>The help provider of the program's windows: a help provider that also carries the help module's code and
    /// the program version the help is for.</summary>
    public class SdcHelpProvider : HelpProvider
    {
        public string ModuleCode { get; set; }

        public string ModuleVersion { get; set; }
    }
}

namespace Symfonia.Common.UI.Controls.Interfaces
{
    /// <summary>A part of the user interface that hands the WinForms control showing it.</summary>
    public interface IUIControl
    {
        Control GetControl();
    }
}
