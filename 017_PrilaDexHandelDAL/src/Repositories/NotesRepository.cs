/*
 * Reads and writes text and RTF notes attached to elements of various tables, identified by an
 * element id and a Tables value. Contractor (KH) notes go to the contractors notes repository.
 * Other text notes are stored in the Notes set, with Super holding the element id and Baza the
 * table value cast to short. RTF notes go through the RTF notices repository.
 */
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Common.Business.Interfaces.Contractors.Repositiories;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Dal;
using System;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class NotesRepository : INotesRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IContractorsNotesRepository contractorsNotesRepository;
        private readonly IRtfNoticesRepository rtfNoticesRepository;

        public NotesRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            IContractorsNotesRepository contractorsNotesRepository,
            IRtfNoticesRepository rtfNoticesRepository)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.contractorsNotesRepository = contractorsNotesRepository;
            this.rtfNoticesRepository = rtfNoticesRepository;
        }

        public bool HasNotes(int elementId, Tables type)
        {
            // For KH the contractors notes repository is asked first. If it reports none, the
            // database function below is still queried, so KH can return true from either source.
            if ((Tables)type == Tables.KH && this.contractorsNotesRepository.HasNote(elementId))
            {
                return true;
            }

            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {
                // HM.fnHasElementNotes receives both values as int parameters, and Single requires
                // exactly one result row.
                string sql = "SELECT HM.fnHasElementNotes(@elementId, @type)";
                return context.Database.SqlQuery<bool>(sql,
                    new SqlParameter("elementId", System.Data.SqlDbType.Int) { Value = (object)elementId },
                    new SqlParameter("type", System.Data.SqlDbType.Int) { Value = (int)type }
                    ).Single();
            }
        }

        public string GetElementTextNote(int elementId, Tables type)
        {
            // KH text notes come only from the contractors notes repository, and the Notes set is
            // not read for them.
            if ((Tables)type == Tables.KH)
            {
                return this.contractorsNotesRepository.GetElementNote(elementId);
            }

            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {
                // The enum is cast to int and then to short to match Baza. In the default
                // unchecked context, a value outside short range would wrap.
                short dbType = (short)(int)type;
                return this.GetTextNote(context, elementId, dbType);
            }
        }

        public string GetElementKindTextNote(int kindId, Tables type)
        {
            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {    
                short dbType = (short)(int)type;
                // Kind notes use the same lookup, except that KH is looked up under Baza 64
                // instead of its own enum value.
                dbType = (type == Tables.KH) ? (short)64 : dbType;
                return this.GetTextNote(context, kindId, dbType);
            }
        }
        
        public void SaveElementTextNote(int elementId, Tables type, string note)
        {
            if ((Tables)type == Tables.KH)
            {
                this.contractorsNotesRepository.SaveElementNote(elementId, note);
                return;
            }

            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {
                // This lookup does not filter on Typ, whereas GetTextNote reads only rows with Typ
                // 0.
                Note existingNote = context.Notes.Where(x => x.Super == elementId && x.Baza == (short)type).FirstOrDefault();

                // There are four outcomes: no row and empty text does nothing, no row and text
                // adds one, a row and empty text deletes it, and a row and text updates Opis. Null
                // and empty strings are handled the same way.
                if (existingNote == null && string.IsNullOrEmpty(note))
                {
                    return;
                }
                
                if (existingNote == null)
                {
                    existingNote = new Note { Super = elementId, Baza = (short)(int)type, Opis = note };
                    context.Notes.Add(existingNote);
                }
                else if (string.IsNullOrEmpty(note))
                {
                    context.Notes.Remove(existingNote);
                }
                else
                {
                    existingNote.Opis = note;
                }

                // One SaveChanges commits whichever add, remove or update was chosen.
                context.SaveChanges();
            }
        }

        public string GetElementRtfNote(int elementId, Tables type)
        {
            // The type passes through short and back to int, so the RTF repository gets the same
            // 16-bit value that Baza holds for text notes.
            return rtfNoticesRepository.GetRtfNote(elementId, (int)(short)(int)type);
        }

        public void SaveElementRtfNote(int elementId, Tables type, string note)
        {
            rtfNoticesRepository.UpdateRtfNote(elementId, (int)(short)(int)type, note);
        }

        private string GetTextNote(ITradeDbContext context, int elementId, short type)
        {
            // Only rows with Typ 0 are read. With no match, the null-conditional returns null
            // instead of throwing.
            return context.Notes.Where(x => x.Super == elementId && x.Baza == type && x.Typ == 0).FirstOrDefault()?.Opis;
        }
    }
}
