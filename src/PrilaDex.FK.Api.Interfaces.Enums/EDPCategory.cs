/*
 * Lists the EDP categories, each with a Polish display text that GetDescription returns; the
 * numbers run 1 to 5 and then jump to 32 and 33, so a member's number is not its place in the
 * list.
 */
using System.ComponentModel;

namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>Category of a tax-difference (EDP) entry: the declaration section it feeds.</summary>
    public enum EDPCategory
    {
        [Description("Sekcja B")]
        Section_B = 1,
        [Description("Sekcja C")]
        Section_C = 2,
        [Description("Sekcja E1/E2")]
        Section_E1_E2 = 3,
        [Description("Sekcja FG/HIJ1")]
        Section_FG_HIJ1 = 4,
        [Description("Różnice kursowe")]
        ExchangeDifferences = 5,
        [Description("EDP 32")]
        EDP_32 = 32,
        [Description("Podatek CIT od zysków NFO")]
        Podatek_CIT_od_zysków_NFO = 33
    }
}
