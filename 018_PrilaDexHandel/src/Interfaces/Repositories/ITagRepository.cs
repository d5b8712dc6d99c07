/*
 * Declares read access to tags, plus one lookup returning every tag tied to a given owner.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories.Base;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories
{
	public interface ITagRepository : IReadRepository<Tag>
	{
		IEnumerable<Tag> GetByOwner(TagOwner.OwnerName ownerName);
	}
}
