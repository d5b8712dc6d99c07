/*
 * Import scheme kinds with explicit values: products 0, contractors 1.
 */
namespace PrilaDex.Common.Controls
{
    public enum ImportSchemeType
    {
        Product    = 0,
        Contractor = 1
    }
}
