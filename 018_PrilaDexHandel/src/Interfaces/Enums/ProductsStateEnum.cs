/*
 * Product kinds as negative codes, from -1 for a service to -3 for Complet, with Polish display
 * labels.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum ProductsStateEnum
    {
        [Description("Usługa")]
        Service = -1,
        [Description("Zestaw")]
        Set = -2,
        [Description("Komplet")]
        Complet = -3
    }
}
