/*
 * Describes one part of a contractor editor: it receives the contractor, reports changes, saves,
 * and exposes a header and error text.
 */
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.ViewModels.Contractors
{
    public interface IContractorPartialViewModel
    {
        void SetContractor(Contractor contractor);
        bool HasChanges();
        void Save();
        string Header { get; }
        string Error { get; }
    }
}
