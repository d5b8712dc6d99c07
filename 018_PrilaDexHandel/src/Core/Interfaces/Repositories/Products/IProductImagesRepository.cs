/*
 * Splits product image access in two. A read-only navigator lists a product's images, and the
 * repository extends it with adding, removing, thumbnails, a queryable and choosing a default.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IProductImagesNavigator
    {
        List<Image> GetProductImages(int productId);
    }

    public interface IProductImagesRepository : IProductImagesNavigator
    {
        void AddImage(int productId, Image image);
        void RemoveImage(int productId, int ImageId);
        IEnumerable<Image> GetThumbnails(int productId);
        IQueryable<ProductImage> GetQueryable();
        /// <summary>
        /// Takes only the image id, with no product id.
        /// </summary>
        void SetImageAsDefault(int imageId);
    }
}
