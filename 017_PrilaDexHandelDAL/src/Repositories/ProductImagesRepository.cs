/*
 * Stores product pictures and links them to products through ProductImage rows. AddImage reads the
 * picture from its temporary file and stores the original bytes together with a PNG thumbnail
 * whose longer side is ThumbnailSize pixels. It then saves the image and the link in one
 * SaveChanges. Readers can get full images, thumbnails only, or an untracked query whose context
 * is left open. RemoveImage deletes only the link row. SetImageAsDefault moves a product's default
 * flag to another link row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.Entity;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Drawing;
using System.Drawing.Imaging;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using System.Linq.Expressions;
using Image = PrilaDex.Handel.BusinessLayer.Entities.Image;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ProductImagesRepository : IProductImagesRepository, IProductImagesNavigator
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        /// <summary>
        /// Length in pixels of the thumbnail's longer side.
        /// </summary>
        public const int ThumbnailSize = 100;

        public ProductImagesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<Image> GetProductImages(int productId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                return context.ProductImages
                    .Where(p => p.ProductId == productId)
                    .Select(p => p.Image)
                    .ToList();
            }
        }

        public void AddImage(int productId, Image picture)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                // Fails before the file is read when the product id is unknown.
                var product = context.Products.Find(productId);
                if (product == null)
                {
                    throw new Exception("Nie odnaleziono produktu o wskazanym id");
                }

                using (var img = System.Drawing.Image.FromFile(picture.TemporaryFilePath))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Saving in RawFormat keeps the file's original encoding for the full-size
                        // content.
                        img.Save(ms, img.RawFormat);
                        picture.Content = ms.ToArray();
                    }

                    using (MemoryStream ms = new MemoryStream())
                    {

                        int origWidth = img.Width;
                        int origHeight = img.Height;

                        int thumbnailWidth;
                        int thumbnailHeight;

                        // Scales the longer side to 100 and the other side in proportion, with the
                        // int cast truncating. A 400x200 image gives 100x50, a 300x600 image gives
                        // 50x100, and a square image takes the else branch and gives 100x100.
                        if (img.Width > img.Height)
                        {
                            thumbnailWidth = ThumbnailSize;
                            thumbnailHeight = (int)(((float)origHeight * (float)thumbnailWidth) / origWidth);
                        }
                        else
                        {
                            thumbnailHeight = ThumbnailSize;
                            thumbnailWidth = (int)(((float)origWidth * (float)thumbnailHeight) / origHeight);
                        }

                        // This Bitmap constructor scales the source image to the given size.
                        using (var bmp = new Bitmap(img, new Size(thumbnailWidth, thumbnailHeight)))
                        {
                            bmp.Save(ms, ImageFormat.Png);
                        }

                        picture.Thumbnail = ms.ToArray();
                    }
                }

                // The Image and its link are both added before the single SaveChanges, so they are
                // written together.
                context.Images.Add(picture);
                var imageProduct = new ProductImage
                {
                    Image = picture,
                    Product = product
                };

                context.ProductImages.Add(imageProduct);
                context.SaveChanges();
            }
        }

        public void RemoveImage(int productId, int imageId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                var productImageEntity = context.ProductImages
                    .FirstOrDefault(p => p.ProductId == productId && p.ImageId == imageId);

                if (productImageEntity == null)
                {
                    throw new Exception("Nie można odnaleźć wskazanego zdjęcia");
                }

                // Only the link row is removed; the Image entity is not deleted here.
                context.ProductImages.Remove(productImageEntity);
                context.SaveChanges();
            }
        }

        public IEnumerable<Image> GetThumbnails(int productId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                var allImages = context.ProductImages.Where(p => p.ProductId == productId);

                // Selecting only Id, Name and Thumbnail keeps the full Content out of the query.
                // ToList runs the query before the context is disposed, and the later Select runs
                // in memory.
                return allImages
                    .Select(x => new { x.Image.Id, x.Image.Name, x.Image.Thumbnail })
                    .ToList()
                    .Select(x => new Image()
                    {
                        Id = x.Id,
                        Name = x.Name,
                        Thumbnail = x.Thumbnail
                    });
            }
        }

        public IQueryable<ProductImage> GetQueryable()
        {
            // The context is not disposed, because the returned query needs it until it is
            // enumerated.
            var context = tradeDbContextFactory.Create();
            return context.ProductImages.Include("Image").AsNoTracking();
        }

        /// <summary>
        /// The argument is matched against the ProductImage link's Id, not the Image id, and First
        /// throws when no link matches. Only the first link already flagged as default for the same
        /// product is cleared. If that link is the new default itself, it ends up still flagged.
        /// </summary>
        public void SetImageAsDefault(int imageId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                ProductImage newDefault = context.ProductImages.First(p => p.Id == imageId);
                ProductImage previousDefault = context.ProductImages.FirstOrDefault(p => p.ProductId == newDefault.ProductId && p.IsDefault == true);
                if (previousDefault != null)
                {
                    previousDefault.IsDefault = false;
                }
                newDefault.IsDefault = true;

                context.SaveChanges();
            }
        }
    }
}
