using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
	public partial class WorkParametersService : IWorkParametersService
	{
	}
}
