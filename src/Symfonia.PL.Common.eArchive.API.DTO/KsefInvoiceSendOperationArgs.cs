using System.Collections.Generic;
using System.Linq;
using Symfonia.PL.Common.eArchive.DTO;

namespace Symfonia.PL.Common.eArchive.API.DTO
{
    /// <summary>The arguments of sending one invoice to KSeF.</summary>
    public class KsefInvoiceSendOperationArgs
    {
        public int id { get; set; }
        public string documentCode { get; set; }
        public InvoiceBoundEnumType InvoiceType { get; set; }
    }

    /// <summary>The arguments of sending a group of invoices of one side to KSeF.</summary>
    public class KsefInvoicesSendOperationArgs
    {
        public KsefInvoicesSendOperationArgs(IEnumerable<KsefInvoiceSendOperationArgs> documents, InvoiceBoundEnumType invoiceBoundType)
        {
            DocumentList = documents?.ToList() ?? new List<KsefInvoiceSendOperationArgs>();
            InvoiceBoundType = invoiceBoundType;
        }

        public List<KsefInvoiceSendOperationArgs> DocumentList { get; }
        public InvoiceBoundEnumType InvoiceBoundType { get; }
    }

    /// <summary>The arguments of sending products to the SOD cloud.</summary>
    public class SodCloudProductSendOperationArgs
    {
        public SodCloudProductSendOperationArgs(IEnumerable<SodProductDTO> products)
        {
            ProductList = products?.ToList() ?? new List<SodProductDTO>();
        }

        public List<SodProductDTO> ProductList { get; }
    }
}
