/*
 * Store for SodCloud events; its only method adds one event DTO.
 */
namespace PrilaDex.Common.Business.Interfaces.SodCloud.Repositories
{
	using PrilaDex.Common.Business.Interfaces.SodCloud.DTO;

	public interface ISodCloudEventRepository
	{
		void AddSodCloudEvent(SodCloudEventDTO sodCloudEvent);
	}
}
