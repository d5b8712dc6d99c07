/*
 * Reads an owner's tags, all of them, filtered or by id, and registers tags for an owner and GUID.
 */
namespace PrilaDex.Common.Business.Interfaces.Tags.Repositories
{
	using PrilaDex.Common.Business.Interfaces.Tags.DTO;
	using PrilaDex.Common.Interfaces.Events;

	using System;
	using System.Collections.Generic;

	public interface ICachedTagsRepository
	{
		/// <summary>
		/// Signals that a tag cleanup is requested.
		/// </summary>
		event TagsCleanupEventHandler CleanupRequested;

		IEnumerable<Tag> Get(string owner);

		IEnumerable<Tag> Get(string owner, Predicate<Tag> predicate);

		Tag Get(string owner, int id);

		void RegisterTags(string owner, Guid guid);
	}
}
