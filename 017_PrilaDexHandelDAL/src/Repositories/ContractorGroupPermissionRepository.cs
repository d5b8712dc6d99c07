/*
 * Decides whether the logged-in user may access a contractor. The STGuks user-to-contractor table
 * is checked only when the work parameters turn on GUK in the card index. Otherwise every
 * contractor is allowed.
 */
using PrilaDex.Users.Interfaces.Services;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ContractorGroupPermissionRepository : IContractorGroupPermissionRepository
    {
        private readonly ILoginService loginService;
        private readonly IWorkParametersRepository workParametersRepository;

        public ContractorGroupPermissionRepository(
            ILoginService loginService,
            IWorkParametersRepository workParametersRepository)
        {
            this.loginService = loginService;
            this.workParametersRepository = workParametersRepository;
        }

        public bool HasPermission(int? contractorId)
        {
            // With the setting off, no database lookup is made and access is granted for any
            // contractorId, including null.
            if (!this.workParametersRepository.UseGUKInCardIndex())
            {
                return true;
            }

            using (var db = new TradeDbContext())
            {
                // A null contractorId is always permitted. Otherwise access needs a STGuks row
                // that pairs the current user's id with that contractor, for example user 5 with
                // contractor 12.
                return contractorId.HasValue
                        ? db.STGuks.Any(x => x.UserId == this.loginService.CurrentUser.Id && x.ContractorId == contractorId)
                        : true;
            }
        }
    }
}
