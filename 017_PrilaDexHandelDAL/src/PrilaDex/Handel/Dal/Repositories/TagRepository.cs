/*
 * Serves tags read-only from an in-memory list that is built lazily from the FElements store,
 * covering four fixed owner categories identified by Guid. The constructor registers a change
 * handler for each owner, so any element change drops the cache and the next read reloads every
 * owner's tags. Dispose unregisters those handlers and drops the cache. The cached list and the
 * disposed flag are the only instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Handel.Dal.Repositories
{
	public class TagRepository : ITagRepository
	{
        #region default implementation of IReadRepository

        /// <summary>
        /// Each owner's Guid selects the element group queried in CacheTags and the change
        /// notifications subscribed in TrackTagChanges; the list is static, so every instance
        /// shares it.
        /// </summary>
        private static readonly List<TagOwner> TagOwners = new List<TagOwner>
        {
            new TagOwner(TagOwner.OwnerName.Orders, new Guid("8D3C2002-08DA-4C43-AE0E-FAAA7B6959BA")),
            new TagOwner(TagOwner.OwnerName.Customers, new Guid("6F811E2E-1725-4AD4-A56B-92B910AA2F12")),
            new TagOwner(TagOwner.OwnerName.Items, new Guid("8EB53934-43EE-4C0E-A5A2-DF1D3D2F9AB4")),
            new TagOwner(TagOwner.OwnerName.Deliveries, new Guid("186D4775-52E5-4DE5-B590-C13CB7426737"))
        };

        /// <summary>
        /// Null means not loaded yet or invalidated; TagsSource refills it on demand.
        /// </summary>
        private List<Tag> cachedTags;

        public TagRepository()
        {
            TrackTagChanges();
        }

        private IEnumerable<Tag> TagsSource
        {
            get
            {
                // Reloading happens only here, so after a change notification the first read pays
                // the full reload cost for all four owners.
                if (cachedTags == null)
                {
                    CacheTags();
                }
                return cachedTags;
            }
        }

        public Tag GetById(int id)
        {
            return TagsSource.FirstOrDefault(t => t.Id == id);
        }

        public IEnumerable<Tag> GetAll()
        {
            return TagsSource;
        }

        public IEnumerable<Tag> GetAll(Predicate<Tag> predicate)
        {
            // Where filters lazily over the list that TagsSource returned at call time, so a later
            // cache clear does not affect an enumeration already obtained.
            return TagsSource.Where(predicate.Invoke);
        }

        public IEnumerable<Tag> GetByOwner(TagOwner.OwnerName ownerName)
        {
            return TagsSource.Where(t => t.OwnedBy.Name == ownerName);
        }

        private void CacheTags()
        {
            cachedTags = new List<Tag>();
            foreach (var owner in TagOwners)
            {
                DREnumerable<CElement> tagElements;
                FElements.GetElements(new CIdentifier(owner.Guid), out tagElements);
                foreach (var element in tagElements)
                {
                    var tag = new Tag { Id = element.Id.IntId, Name = element.Title, IsActive = element.Active, OwnedBy = owner, Shortcut = element.Shortcut };
                    cachedTags.Add(tag);
                }
            }
        }

        private void ClearTagsCache()
        {
            cachedTags = null;
        }

        private void TrackTagChanges()
        {
            foreach (var owner in TagOwners)
            {
                // The same handler serves all four owners, so a change under any one of them
                // clears the whole cache.
                FElements.RegisterForElementChanged(owner.Guid, ClearTagsCacheOnTagChanges);
            }
        }

        private void StopTrackingTagChanges()
        {
            foreach (var owner in TagOwners)
            {
                FElements.UnRegisterForElementChanged(owner.Guid, ClearTagsCacheOnTagChanges);
            }
        }

        /// <summary>
        /// The event arguments are ignored, and the returned CResult carries only this method's
        /// name.
        /// </summary>
        private IResult ClearTagsCacheOnTagChanges(object sender, ElementChangedEventArgs args)
        {
            var result = new CResult("TagRepository.ClearTagsCacheOnTagChanges");
            ClearTagsCache();
            return result;
        }

        #endregion

        #region IDisposable Support

        private bool disposedValue; // Aby wykryć nadmiarowe wywołania

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns repeated Dispose calls into no-ops, so handlers are unregistered at
            // most once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    StopTrackingTagChanges();
                    ClearTagsCache();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Nie zmieniaj tego kodu. Umieść kod czyszczący w metodzie Dispose(bool disposing) powyżej.
            Dispose(true);
        }
        #endregion
    }
}
