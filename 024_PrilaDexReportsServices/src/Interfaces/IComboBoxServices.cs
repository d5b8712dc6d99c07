/*
 * Exposes two settable commands for opening combo boxes and handling their keyboard input.
 */
using Symfonia.MF.Reports.Common;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface IComboBoxServices
    {
        MyRelayCommand OpenComboBoxCommand { get; set; }

        MyRelayCommand ComboBoxKeyboardCommand { get; set; }
    }
}
