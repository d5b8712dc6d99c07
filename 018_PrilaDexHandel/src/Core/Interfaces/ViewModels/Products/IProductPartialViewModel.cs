/*
 * Describes one part of the product window: it receives the product, reacts to type changes,
 * reports changes and validity, saves, and exposes visibility, header and error text.
 */
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.ViewModels.Products
{
    /// <summary>
    /// Model widoku części wspólnej okna towaru.
    /// </summary>
    public interface IProductPartialViewModel
    {
        void SetProduct(Product product);
        void ProductTypeChanged(Product product);
        bool HasChanges();
        void Save();
        bool IsVisible { get; }
        string HeaderInfo { get; }
        string Error { get; }
        bool IsValid();
    }
}
