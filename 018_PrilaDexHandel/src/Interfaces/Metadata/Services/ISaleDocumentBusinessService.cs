/*
 * Declares one operation that validates a sale document and returns nothing.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
  public interface ISaleDocumentBusinessService
  {
    void Validate(SaleDocument doc);
  }
}
