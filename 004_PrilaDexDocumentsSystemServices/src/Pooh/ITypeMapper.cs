/*
 * Declares callback delegates for finished and progressing operations. It also declares a mapper
 * that turns contractors, the own company, repository contractors or a bare tax number into the
 * exchange service's contractor data and request structures.
 */
using PrilaDex.Puchatek.AppClient;
using PrilaDex.Puchatek.Core;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Subjects.Contractors;

namespace PrilaDex.DocumentsSystem.Services.Pooh
{
    public delegate void FinishAction<T>(T result);

    public delegate void ProgresChangedAction(int value);

    /// <summary>
    /// Odwzorowanie danych kontrahentów na struktury serwisu wymiany.
    /// </summary>
    public interface ITypeMapper
    {
        IContractorData ContractorToContractorData(IContractor contractor);

        IContractorData CompanyToContractorData(ICompany company);

        ContractorRequest ContractorToContratorRequest(IContractor contractor);

        ContractorRequest EdsContractorToContratorRequest(IRepositoryContractor contractor);

        /// <summary>
        /// Builds a request from a tax number alone, without a contractor record.
        /// </summary>
        ContractorRequest IncidentalContractor(string NIP);
    }
}
