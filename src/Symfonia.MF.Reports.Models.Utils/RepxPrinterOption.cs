using Symfonia.MF.Reports.Models.Attachment;

namespace Symfonia.MF.Reports.Models.Utils
{
    /// <summary>A label template to print on a printer; the default printer is offered first.</summary>
    public class RepxPrinterOption
    {
        public RepxPrinterOption(RepxItem repxItem, string printer, bool isDefault)
        {
            RepxItem = repxItem;
            Printer = printer;
            IsDefault = isDefault;
        }

        public RepxItem RepxItem { get; }

        public string Printer { get; }

        public bool IsDefault { get; }
    }
}
