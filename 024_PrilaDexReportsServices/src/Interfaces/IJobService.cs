using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Machine;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;
using PrilaDex.Reports.Services.Services.Machines;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface IJobService
    {
        /// <summary>
        /// Turns a planned job into a started job.
        /// </summary>
        StartedJob StartPlannedJob(PlannedJob plannedJob);

        /// <summary>
        /// Pobiera rozpoczętą pracę danego pracownika do danego zadania.
        /// </summary>
        /// <param name="plannedJobId">Identyfikator zadania zaplanowanego.</param>
        StartedJob GetStartedJobForUser(int plannedJobId);

        PlannedJob CreatePlannedJob(MachineCenter machineCenter, Machine machine);
        
        ObservableCollection<PlannedJob> GetSpecificOperationsForUser(int selectedUserId, JobStatus status);
        ObservableCollection<PlannedJob> GetJobs(Expression<Func<PlannedJob, bool>> predicate);        
        /// <summary>
        /// Records the end of the current job with good and scrap quantities; the result reports
        /// whether it was saved.
        /// </summary>
        bool AddFinishedJob(bool isCompleted, double qtyMaked, double qtyRotten);
        /// <summary>
        /// Checks whether a planned job counts as completed.
        /// </summary>
        void CheckIsCompleted(PlannedJob job);
        
        /// <summary>
        /// Pobiera zadania zaplanowane i rozpoczęte(jeżeli zaplanowane nie istnieją) dla danego pracownika.
        /// </summary>
        /// <param name="selectedUserId">Identyfikator zaznaczonego użytkownika</param>
        /// <returns>Kolekcja zaplanowanych i rozpoczętych zadań</returns>
        ObservableCollection<PlannedJob> GetUserOperations(int selectedUserId);

        /// <summary>
        /// Pobiera zaplanowany job dla identyfikatora zaplanowanego joba oraz pracownika.
        /// </summary>
        /// <param name="plannedJobId">Identyfikator zaplanowanego joba</param>
        /// <param name="selectedUserId">Identyfikator zaznaczonego użytkownika</param>
        /// <returns>Zaplanowane zadanie</returns>
        PlannedJob GetUserOperationByPlannedJobId(int plannedJobId, int selectedUserId);        
        /// <summary>
        /// Fills the job state of each machine in the given collection instead of returning it; a
        /// null operation identifier is allowed.
        /// </summary>
        void GetJobStatesOnMachinesInOperation(int userId, int? operationId, IEnumerable<INullViewItem> mergedMachines);
        /// <summary>
        /// Returns null when no state can be worked out for the item.
        /// </summary>
        OperationState? GetOperationState(MergedMachines item, List<PlannedJob> plannedJobs);
        ObservableCollection<FinishedJob> CheckOrderHistory(Order selectedOrder);
        /// <summary>
        /// Takes no arguments, so the note and the finished job come from state held by the
        /// implementation.
        /// </summary>
        void AddNoteToFinishedJob();

        /// <summary>
        /// Sprawdza czy dana operacja zawiera operację poprzedzającą. 
        /// Pobieranie z tabeli PPR.
        /// </summary>
        /// <param name="selectedOperationId">Identyfikacjator operacji zaznaczonej przez użykownika</param>
        Tuple<bool, List<int>> HasOperationPrecedesor(int selectedOperationId);

        /// <summary>
        /// Sprawdza czy operacja poprzedzająca istnieje w operacjach zaplanowanych oraz czy jest zakończoa.
        /// </summary>
        /// <param name="precedesorOperationId">Identyfikacjator operacji poprzedzającej</param>
        /// <returns>Informuje czy operacja poprzedzająca zakończona</returns>
        bool IsOperationFinished(int precedesorOperationId);
        
        /// <summary>
        /// Metoda sprawdza czy można w danej operacji rozpocząć ją. 
        /// </summary>
        /// <param name="operationId">Identyfikator operacji</param>
        /// <param name="userId">Identyfikator użytkownika</param>
        /// <param name="planedjobId">Identyfikator planned joba</param>
        /// <returns>Informacja o stanie operacji</returns>
        ColorStateOperation GetStateOperationInfo(int operationId, int userId, int planedjobId);

        /// <summary>
        /// Metoda filtruje operacje, tym samym ukrywajac niepotrzebne dane.
        /// Sprawdza czy w grupie danych, wystepuje operacja z statusem "w toku" - jezeli tak, pozostawia operacje z tym statusem.
        /// Jezeli nie - pozostawia operacje z najmniejszym lp. 
        /// </summary>
        /// <param name="operations">Dane do filtracji</param>
        /// <returns>Przefiltrowane dane</returns>
        ICollection<PlannedJob> FiltrOperations(IEnumerable<PlannedJob> operations);

        Machine GetMachineById(int machineId);

        StartedJob GetStartedJobById(int startedJobId);
        /// <summary>
        /// Loads a started job together with its finished jobs and its planned job.
        /// </summary>
        StartedJob GetStartedJobWithWithFinshedJobAndPlanedJobById(int startedJobId);
        IEnumerable<StartedJob> GetAllStartedJobWithWithFinshedJobAndPlanedJob();
        IEnumerable<StartedJob> GetStartedJobWithWithFinshedJobAndPlanedJobByUser(int workerId);
    }
}
