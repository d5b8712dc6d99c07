/*
 * Reads and writes one text note per DocumentId and TableId pair. Updates use contexts from the
 * injected factory, while reads open a TradeDbContext directly.
 */
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.Interfaces.Repositories;


namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentNoticesRepository : IDocumentNoticesRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public DocumentNoticesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public void UpdateDocumentNote(int documentId, int tableId, string content)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                // SingleOrDefault throws if more than one note shares the pair, so the pair is
                // expected to be unique.
                var existingNote = context.DocumentNotes.SingleOrDefault(x => x.DocumentId == documentId && x.TableId == tableId);
                // Null or empty content with no existing note needs no change, so the method
                // returns before SaveChanges.
                if (existingNote == null && string.IsNullOrEmpty(content))
                    return;

                // The content decides the action: with no note, one is added; with empty content,
                // the note is deleted; otherwise the text is replaced. For example, an existing
                // note "a" with content "" is removed.
                if (existingNote == null)
                {
                    var newTask = new DocumentNote() { DocumentId = documentId, TableId = tableId, Text = content };
                    context.DocumentNotes.Add(newTask);
                }
                else if (string.IsNullOrEmpty(content))
                    context.DocumentNotes.Remove(existingNote);
                else
                    existingNote.Text = content;

                context.SaveChanges();
            }
        }

        public string GetNoteForDocument(int documentId, int tableId)
        {
            using (var context = new TradeDbContext())
            {
                var note = context.DocumentNotes.FirstOrDefault(n => n.DocumentId == documentId && n.TableId == tableId);
                // A missing note yields an empty string, never null.
                return note != null ? note.Text : string.Empty;
            }
        }
    }
}
