/*
 * Reads and updates statutory interest rate entries for one subject, company or natural person,
 * and removes entries by id.
 */
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.ChargingInterest.Entity;
using PrilaDex.Common.Business.Interfaces.Settings.Enums;

namespace PrilaDex.Common.Business.Interfaces.Metadata.Repositories
{
    public interface IStatutoryInterestRateRepository
    {
        IEnumerable<StatutoryInterestRateEntity> GetStatutoryInterestRatetData(ChargingInterestSubject chargingInterestSubject);

        void UpdateStatutoryInterestRateData(ChargingInterestSubject chargingInterestSubject, List<StatutoryInterestRateEntity> interestRatesToUpdate);

        /// <summary>
        /// Removal takes only ids and no subject.
        /// </summary>
        void RemoveStatutoryInterestRateData(List<int> ids);
    }
}
