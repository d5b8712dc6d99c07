/*
 * Provides contractor data access on top of the contractor navigator. Save and Delete carry
 * permission attributes that name operation codes from ContractorOperations. The short contractor
 * list comes back as an IQueryable, so the database query runs only when it is enumerated and can
 * still be filtered or paged before then.
 */
using System.Linq;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.Permissions.Contractors;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using PrilaDex.Users.Interfaces.Interceptors;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DBO.Documents;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface IContractorRepository : IContractorsNavigator
    {
        /// <summary>
        /// Zapisuje zmiany w obiekcie kontrahenta
        /// </summary>
        [RequiredUserPermissions(new string[] { ContractorOperations.ChangeContractorData })]
        void Save(Handel.BusinessLayer.Entities.Contractor contractor);

        /// <summary>
        /// Usunięcie wybranego kontrahenta
        /// </summary>
        [RequiredUserPermissions(new string[] { ContractorOperations.RemoveContractor })]
        void Delete(int contractorId);

        int MaxLengthShortcut();

        /// <summary>
        /// Funkcja zwraca zapytanie IQueryable
        /// zapytania do bazy z listą kontrahentów
        /// </summary>
        /// <returns>Lista kontrahentów</returns>
        IQueryable<ContractorsShort> GetContractorsShortIQueryable(Common.Application.WorkingContext ctx);

        /// <summary>
        /// Gathers, for one contractor id, the data a caller needs to decide whether that
        /// contractor's products may be edited.
        /// </summary>
        ContractorProductsEditPermissionInfo GetContractorProductsEditPermissionInfo(int contractorId);

        /// <summary>
        /// Returns a DBO shaped for use on documents, not the business entity that Save accepts.
        /// </summary>
        DocumentContractorInfoDBO GetDocumentContractorInfo(int contractorId);
    }
}
