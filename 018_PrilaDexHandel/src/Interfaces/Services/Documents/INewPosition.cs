/*
 * Describes a position being added to a document, pairing the lightweight position with its
 * product and a read-only source row.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface INewPosition
    {
        BasePositionLight Position { get; set; }

        Product Product { get; set; }

        BasePosition XSourceRow { get; }
    }
}
