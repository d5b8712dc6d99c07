using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.KsefCertificates.DTO;

namespace PrilaDex.Common.Business.Interfaces.KsefCertificates
{
    /// <summary>
    /// Stores KSeF certificates and the users assigned to them.
    /// </summary>
    public interface IKsefCertificatesRepository
    {

        List<KsefCertificateDTO> GetAllCertificates();

        void AddRange(IEnumerable<KsefCertificateDTO> certificates);

        /// <summary>
        /// Matches by certificate id.
        /// </summary>
        void UpdateRangeById(IEnumerable<KsefCertificateDTO> certificates);

        void DeleteByIds(IEnumerable<int> ids);

        /// <summary>
        /// Zwraca listę wszystkich userId predefiniowanych na certyfikatach
        /// </summary>
        /// <returns>Lista KsefCertificatesUserDto</returns>
        List<KsefCertificatesUserDTO> GetAllUserIdsForCertificates();

        /// <summary>
        /// Pobiera CertificateId dla danego UserId
        /// </summary>
        /// <param name="userId">Id użytkownika</param>
        /// <returns>CertificateId lub null jeśli nie znaleziono</returns>
        int? GetCertificateIdForUser(int userId);

        /// <summary>
        /// Aktualizuje powiązania użytkowników z certyfikatami
        /// </summary>
        /// <param name="updates">Lista aktualizacji do wykonania</param>
        void UpdateKsefCertificatesUsers(IEnumerable<KsefCertificatesUsersUpdate> updates);
    }
}
