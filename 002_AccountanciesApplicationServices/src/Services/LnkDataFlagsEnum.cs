/*
 * Bits of the shortcut header's link-flags field that LnkReader checks.
 */
using System;

namespace Accountancies.ApplicationServices.Services
{
    [Flags]
    public enum LnkDataFlagsEnum
    {
        HasLinkInfo = 0x00000002,
        ForceNoLinkInfo = 0x00000100
    }
}
