/*
 * Reads the KSeF department record stored for one post-office address id and copies its contact
 * and identifier fields into a KsefDepartmentDTO. It returns null when no row matches, and
 * FirstOrDefault without ordering picks an unspecified row if several match. The context comes
 * from the injected factory and is disposed before returning.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KSefDepartmentsRepository : IKSefDepartmentsRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public KSefDepartmentsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public KsefDepartmentDTO GetKsefDepartment(int stpostOfficeAddressesId)
        {
            using (var handelDbContext = this.tradeDbContextFactory.Create())
            {
                var ksefDepartment = handelDbContext.KsefDepartments
                    .FirstOrDefault(x => x.STPostOfficeAddressesId == stpostOfficeAddressesId);

                if (ksefDepartment == null)
                    return null;

                // The DTO is filled inside the using block, so the caller gets plain values that
                // do not depend on the disposed context.
                return new KsefDepartmentDTO
                {
                    STPostOfficeAddressesId = ksefDepartment.STPostOfficeAddressesId,
                    KsefDepartmentValue = ksefDepartment.KsefDepartmentValue,
                    FirstNameThirdParty = ksefDepartment.FirstNameThirdParty,
                    SurnameThirdParty = ksefDepartment.SurnameThirdParty,
                    TelThirdParty = ksefDepartment.TelThirdParty,
                    EmailThirdParty = ksefDepartment.EmailThirdParty,
                    GLN = ksefDepartment.GLN,
                    EORI = ksefDepartment.EORI
                };
            }
        }
    }
}
