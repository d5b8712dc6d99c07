/*
 * Supplies the classic custom markers as a Stream.
 */
namespace PrilaDex.Common.Business.Interfaces.Tags.Repositories
{
	using System.IO;

	public interface ICustomMarkersRepository
	{
		Stream GetClassicCustomMarkers();
	}
}
