/*
 * Declares opening a related element from its id and its RelatedElementType.
 */
using PrilaDex.Handel.Interfaces.Metadata.Repositories;


namespace PrilaDex.Handel.Interfaces.Views
{
	public interface IRelatedElementsViewer
	{
		void OpenRelatedElement(int elementId, RelatedElementType elementType);
	}
}
