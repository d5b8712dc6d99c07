// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the sale document catalogue and tag repositories name it as the
// row type of the sale document list; no member of it is read).

namespace PrilaDex.Handel.BusinessLayer.DTO
{
    /// <summary>
    /// Row of the sale document list.
    /// </summary>
    public class SaleDocumentListDto
    {
    }
}
