using System.ComponentModel;

namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>Kind of the reporting unit in JPK_KR_PD (which financial-statement form applies).</summary>
    public enum JPK_KR_PD_UnitType
    {
        [Description("Jednostka inna")]
        Other = 1,
        [Description("Jednostka mała")]
        Small = 2,
        [Description("Jednostka mikro")]
        Micro = 3
    }
}
