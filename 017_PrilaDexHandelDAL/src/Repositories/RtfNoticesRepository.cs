/*
 * Reads and writes the RTF note text stored for an element id and table id pair. UpdateRtfNote
 * decides among insert, delete, update or doing nothing from whether a note exists and whether the
 * content is null or empty. GetRtfNote returns an empty string when no note exists.
 */
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class RtfNoticesRepository : IRtfNoticesRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public RtfNoticesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public void UpdateRtfNote(int elementId, int tableId, string content)
        {
            using (var ctx = tradeDbContextFactory.Create())
            {
                // SingleOrDefault throws InvalidOperationException if more than one note matches
                // the pair.
                var rtfNote = ctx.RtfNotes.SingleOrDefault(x => x.ElementId == elementId && x.TableId == tableId);

                // With no note and no content there is nothing to store, so the method returns
                // without SaveChanges.
                if (rtfNote == null && string.IsNullOrEmpty(content))
                    return;

                if (rtfNote == null)
                {
                    var note = new RtfNote {ElementId = elementId, TableId = tableId, Text = content};
                    ctx.RtfNotes.Add(note);
                }
                else if (string.IsNullOrEmpty(content))
                {
                    ctx.RtfNotes.Remove(rtfNote);
                }
                else
                {
                    rtfNote.Text = content;
                }

                // One SaveChanges covers whichever add, remove or update took place.
                ctx.SaveChanges();
            }
        }

        public string GetRtfNote(int elementId, int tableId)
        {
            using (var ctx = new TradeDbContext())
            {
                var rtfNote = ctx.RtfNotes.FirstOrDefault(n => n.ElementId == elementId && n.TableId == tableId);
                // A missing note reads as an empty string, the same value UpdateRtfNote treats as
                // a delete.
                return rtfNote != null ? rtfNote.Text : string.Empty;
            }
        }
    }
}
