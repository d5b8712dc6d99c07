using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Tags.DTO;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Common.Business.Infrastructure.DAL.Repositories
{
    /// <summary>
    /// The tags of each owner ("SaleDocument", "Offer" ...): the elements of the element groups registered under the
    /// owner, read from the company database (FElements) on first use and kept until an element of one of the groups
    /// changes; then the kept tags go and the subscribers are told to drop theirs. An owner with no group has no tags.
    /// </summary>
    public class CachedTagsRepository : ICachedTagsRepository
    {
        private readonly Dictionary<string, List<Guid>> groups = new Dictionary<string, List<Guid>>();
        private readonly Dictionary<string, List<Tag>> cache = new Dictionary<string, List<Tag>>();

        public event TagsCleanupEventHandler CleanupRequested;

        public IEnumerable<Tag> Get(string owner)
        {
            lock (groups)
            {
                if (!cache.TryGetValue(owner, out var tags))
                {
                    tags = new List<Tag>();
                    foreach (var group in groups.TryGetValue(owner, out var guids) ? guids : new List<Guid>())
                    {
                        CResult.Verify(FElements.GetElements(new CIdentifier(group), out DREnumerable<CElement> elements));
                        tags.AddRange(elements.Select(e => new Tag { Id = e.Id.IntId, Name = e.Title, Shortcut = e.Shortcut, IsActive = e.Active }));
                    }
                    cache[owner] = tags;
                }
                return tags.ToList();
            }
        }

        public IEnumerable<Tag> Get(string owner, Predicate<Tag> predicate) => Get(owner).Where(t => predicate(t));

        public Tag Get(string owner, int id) => Get(owner).FirstOrDefault(t => t.Id == id);

        public void RegisterTags(string owner, Guid guid)
        {
            lock (groups)
            {
                if (!groups.TryGetValue(owner, out var guids))
                    groups[owner] = guids = new List<Guid>();
                if (guids.Contains(guid))
                    return;
                guids.Add(guid);
                cache.Remove(owner);
            }
            FElements.RegisterForElementChanged(guid, OnTagsChanged);
        }

        private IResult OnTagsChanged(object sender, ElementChangedEventArgs e)
        {
            lock (groups)
                cache.Clear();
            CleanupRequested?.Invoke(this, EventArgs.Empty);
            return new CResult("CachedTagsRepository.OnTagsChanged");
        }
    }
}
