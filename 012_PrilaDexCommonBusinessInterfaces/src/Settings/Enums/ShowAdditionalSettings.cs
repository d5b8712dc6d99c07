/*
 * Two-valued switch deciding whether a window shows its additional settings, with Polish display
 * labels in Description.
 */
namespace PrilaDex.Common.Business.Interfaces.Settings.Enums
{
    using System;
    using System.ComponentModel;

    [Flags]
    public enum ShowAdditionalSettings
    {
        [Description("Ukryj dodatkowe ustawienia dla okna")]
        Hide = 0,

        [Description("Pokaż dodatkowe ustawienia dla okna")]
        Show = 1,
    }
}
