/*
 * Win32 system-menu command identifiers for close, minimize and maximize, as uint values.
 */
namespace PrilaDex.Common.Controls
{
    public enum MenuCommand : uint
    {
        SC_CLOSE = 0xF060,
        SC_MINIMIZE = 0xF020,
        SC_MAXIMIZE = 0xF030,
    }
}
