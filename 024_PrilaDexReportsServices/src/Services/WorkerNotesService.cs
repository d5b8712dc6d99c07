/*
 * Reads worker notes and note-to-operation links from the production database, and appends a
 * note's text to a finished job's comments. Each method opens its own ProductionDbContext and
 * returns fully loaded, untracked results, so callers can use them after the context is disposed.
 */
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Notes;
using PrilaDex.Reports.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;

namespace PrilaDex.Reports.Services.Services
{
    public class WorkerNotesService : IWorkerNotesService
    {

        #region WorkerNote
        public IEnumerable<WorkerNote> GetNotes()
        {
            using (var ctx = new ProductionDbContext())
            {
                return ctx.Notes.AsNoTracking().ToList();
            }
        }
        #endregion WorkerNote

        #region WorkerOperationNote
        public IEnumerable<ProductionNotesOperation> GetAllNotesOperation()
        {
            using (var ctx = new ProductionDbContext())
            {
                // Include loads each link's Notes and Operation in the same query, so they are
                // present on the detached results.
                return
                    ctx.ProductionNotesOperations.Include(z => z.Notes).Include(z => z.Operation).AsNoTracking()
                        .ToList();
            }
        }
        #endregion

        #region FinishedJobNote

        public bool AddNoteToFinishedJob(WorkerNote note, int finshedJobId)
        {
            try
            {
                // A missing note or a note with null text returns false before any database work.
                if (note == null || note.Note == null)
                {
                    return false;
                }
                using (var ctx = new ProductionDbContext())
                {
                    // The job is read untracked, then handed to AddOrUpdate, which matches it by
                    // key so that SaveChanges stores the changed Comments.
                    var finishedJob = ctx.FinishedJobs.AsNoTracking().FirstOrDefault(x => x.Id == finshedJobId);
                    if (finishedJob == null)
                    {
                        return false;
                    }
                    // The note text is appended after the existing comments, followed by "\n\r\n";
                    // if Comments is null, string concatenation treats it as empty.
                    finishedJob.Comments += $"{note.Note}\n\r\n";
                    ctx.FinishedJobs.AddOrUpdate(finishedJob);
                    ctx.SaveChanges();
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any failure, including an error while saving, returns false instead of throwing.
                return false;
            }
        }
        #endregion
    }
}
