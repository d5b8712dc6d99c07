/*
 * Exposes one query that returns the graphic printer name as a string.
 */
namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfPrintSettings
    {
        string GetGraphicPrinterName();
    }
}
