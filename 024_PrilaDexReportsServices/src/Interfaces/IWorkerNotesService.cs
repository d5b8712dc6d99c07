/*
 * Declares reading worker notes and note operations, and attaching a note to a finished job by id,
 * with a bool result.
 */
using System.Collections.Generic;
using Symfonia.MF.Reports.Models.Notes;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface IWorkerNotesService
    {
        IEnumerable<WorkerNote> GetNotes();
        IEnumerable<ProductionNotesOperation> GetAllNotesOperation();
        bool AddNoteToFinishedJob(WorkerNote arg, int finshedJobId);
    }
}
