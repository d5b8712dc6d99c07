/*
 * Stores and reads attachments linked to a document by document id and table id, each method
 * opening its own TradeDbContext except GetQueryable, which takes one from the WorkingContext. The
 * listing methods project only metadata columns, plus the thumbnail for images, so the file bytes
 * are not loaded. UpdateDocumentAttachments first applies adds, deletes and edits with one
 * SaveChanges so that new rows get their ids. It then reads each new attachment's
 * TemporaryFilePath and writes the content, plus a PNG thumbnail for .jpg, .bmp and .png files,
 * using a separate context and save per attachment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Orders;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentAttachmentsRepository : IDocumentAttachmentsRepository
    {
        /// <summary>
        /// Loads the whole entity by primary key, including the File bytes; Find returns null when
        /// no row has that id.
        /// </summary>
        public DocumentAttachment GetAttachmentWithBinaryById(int id)
        {
            using (var ctx = new TradeDbContext())
            {
                return ctx.DocumentAttachments.Find(id);
            }
        }
        
        public List<DocumentAttachment> GetAttachmentsForDocument(int id, int tableId)
        {
            using (var ctx = new TradeDbContext())
            {
                // The anonymous projection runs in SQL, so the File column is never fetched. The
                // second Select runs after ToList and builds DocumentAttachment objects in memory,
                // because LINQ to Entities cannot construct a mapped entity type inside a query.
                return ctx.DocumentAttachments
                    .Where(a => a.DocumentId == id && a.TableId == tableId).Select(a => new {a.Id, a.UserId, a.UserInfo, a.AddTime, a.Description, a.FileName}).ToList()
                    .Select(a => new DocumentAttachment { Id = a.Id, UserId = a.UserId, UserInfo = a.UserInfo, AddTime = a.AddTime, Description = a.Description, FileName = a.FileName }).ToList();
            }
        }

        public List<DocumentAttachment> GetImagesForDocument(int id, int tableId)
        {
            using (var ctx = new TradeDbContext())
            {
                // The extension filter runs in SQL, and the projection adds PictureThumbnail but
                // still leaves out File.
                return ctx.DocumentAttachments
                    .Where(a => a.DocumentId == id && a.TableId == tableId && (a.FileName.EndsWith(".jpg") || a.FileName.EndsWith(".bmp") || a.FileName.EndsWith(".png"))).Select(a => new {a.Id, a.UserId, a.UserInfo, a.AddTime, a.Description, a.FileName, a.PictureThumbnail}).ToList()
                    .Select(a => new DocumentAttachment { Id = a.Id, UserId = a.UserId, UserInfo = a.UserInfo, AddTime = a.AddTime, Description = a.Description, FileName = a.FileName, PictureThumbnail = a.PictureThumbnail}).ToList();
            }
        }

        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="OutOfMemoryException"></exception>
        public void UpdateDocumentAttachments(List<DocumentAttachment> attachments)
        {
            using (var ctx = new TradeDbContext())
            {
                foreach (var attachment in attachments)
                {
                    // Any state other than New, Deleted or Changed is skipped.
                    switch (attachment.State)
                    {
                        case BusinessLayer.Enums.ObjectState.New:
                            // Add returns the object it was given, now tracked, so SaveChanges
                            // below writes the generated key into attachment.Id; the file step
                            // later relies on that id.
                            attachment.Id = ctx.DocumentAttachments.Add(attachment).Id;
                            break;
                        case BusinessLayer.Enums.ObjectState.Deleted:
                            // First throws InvalidOperationException if no row has this id, which
                            // ends the method before SaveChanges, so nothing in the batch is
                            // saved.
                            var documentAttachmentDeleted = ctx.DocumentAttachments.First(x => x.Id == attachment.Id);
                            ctx.DocumentAttachments.Remove(documentAttachmentDeleted);
                            break;
                        case BusinessLayer.Enums.ObjectState.Changed:
                            var documentAttachmentChanged = ctx.DocumentAttachments.First(x => x.Id == attachment.Id);
                            // Only Description and UserId are copied onto the stored row.
                            if (documentAttachmentChanged.Description != attachment.Description)
                            {
                                documentAttachmentChanged.Description = attachment.Description;
                            }

                            if (documentAttachmentChanged.UserId != attachment.UserId)
                            {
                                documentAttachmentChanged.UserId = attachment.UserId;
                            }
                                
                            break;
                    }

                }

                // One SaveChanges commits the whole batch. It must come before the file step,
                // which looks the new rows up by the ids assigned here.
                ctx.SaveChanges();
            }

            // Runs after the first context is disposed. Each new attachment is written and saved
            // on its own, so a failure on one file leaves the earlier ones saved and the later
            // ones unprocessed.
            foreach (var attachment in attachments.Where(x => x.State == BusinessLayer.Enums.ObjectState.New).ToList())
            {
                // The path is lowercased before the check, so for example "scan.JPG" is handled as
                // an image.
                if (attachment.TemporaryFilePath.ToLower().EndsWith(".jpg") || attachment.TemporaryFilePath.ToLower().EndsWith(".bmp") || attachment.TemporaryFilePath.ToLower().EndsWith(".png"))
                    AddImageToAttachment(attachment);
                else
                    AddBinaryToAttachment(attachment);
            }
        }

        /// <exception cref="OutOfMemoryException"></exception>
        private void AddImageToAttachment(DocumentAttachment attachment)
        {
            using (var ctx = new TradeDbContext())
            {
                // Image.FromFile throws OutOfMemoryException for a file that GDI+ cannot read as
                // an image.
                using (var image = Image.FromFile(attachment.TemporaryFilePath))
                {
                    using (var memStream = new MemoryStream())
                    {
                        // The image is re-encoded in its own format rather than stored as the raw
                        // file bytes.
                        image.Save(memStream, image.RawFormat);
                        ctx.DocumentAttachments.Find(attachment.Id).File = memStream.ToArray();
                    }
                    using (var thumb = new MemoryStream())
                    {
                        var newWidth = image.Width;
                        var newHeight = image.Height;
                        int width;
                        int height;

                        // The longer side is scaled to 100 pixels and the other keeps the aspect
                        // ratio. A 400x300 image gives width 100 and height (float)300*100/400 =
                        // 75, and 300x400 gives 75x100. A square image takes the else branch and
                        // becomes 100x100. Smaller images are enlarged.
                        if (image.Width > image.Height)
                        {
                            width = 100;
                            height = (int) ((float) newHeight*width/newWidth);
                        }
                        else
                        {
                            height = 100;
                            width = (int) ((float) newWidth*height/newHeight);
                        }
                        using (var newBitmap = new Bitmap(image, new Size(width, height)))
                        {
                            // Thumbnails are PNG whatever the source format.
                            newBitmap.Save(thumb, ImageFormat.Png);
                        }
                        ctx.DocumentAttachments.Find(attachment.Id).PictureThumbnail = thumb.ToArray();
                    }
                }

                // Saves both File and PictureThumbnail for this one attachment.
                ctx.SaveChanges();
            }
        }

        /// <exception cref="FileNotFoundException"></exception>
        private void AddBinaryToAttachment(DocumentAttachment attachment)
        {
            using (var ctx = new TradeDbContext())
            {
                using (var fileStream = new FileStream(attachment.TemporaryFilePath, FileMode.Open, FileAccess.Read))
                {
                    // The whole file is read into one array, which is stored as File.
                    var bytes = new byte[fileStream.Length];
                    fileStream.Read(bytes, 0, (int) fileStream.Length);

                    ctx.DocumentAttachments.Find(attachment.Id).File = bytes;

                    ctx.SaveChanges();
                }
            }
        }

        public IQueryable<DocumentAttachment> GetQueryable(WorkingContext ctx)
        {
            // The context comes from the WorkingContext and is not disposed here, because the
            // returned query runs against it later. AsNoTracking means edits to the results are
            // not saved through it.
            var context = ctx.Resolve<TradeDbContext>(() => new TradeDbContext());
            return context.DocumentAttachments.AsNoTracking();
        }
    }
}
