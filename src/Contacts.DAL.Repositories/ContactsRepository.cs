/*
 * Reads, removes and updates Contact rows through ContactsDbContext. The queryable comes from a
 * context the WorkingContext resolves, so it can be composed and run after the call returns. The
 * other methods each create and dispose a context of their own, so nothing is tracked between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.Repositories;
using PrilaDex.Common.Application;

namespace Contacts.DAL.Repositories
{
    /// <summary>
    /// Contacts, on the Contact Manager's data context.
    /// </summary>
    public class ContactsRepository : IContactsRepository
    {
        public IQueryable<Contact> GetAllContactsIQueryable(WorkingContext workingContext)
        {
            // The context is not disposed here, because the caller executes the returned
            // IQueryable later.
            return workingContext.Resolve(() => new ContactsDbContext()).Contacts;
        }

        public Contact GetById(int contactId)
        {
            // Returns null when no contact has the id; SingleOrDefault throws if more than one row
            // matches.
            using (var context = new ContactsDbContext())
                return context.Contacts.SingleOrDefault(c => c.ContactId == contactId);
        }

        public List<int> Remove(IEnumerable<int> contactIds)
        {
            var notRemoved = new List<int>();
            foreach (var contactId in contactIds)
            {
                // Each contact is removed in its own context, so one that is still referenced stays and the others go.
                try
                {
                    using (var context = new ContactsDbContext())
                    {
                        var contact = context.Contacts.SingleOrDefault(c => c.ContactId == contactId);
                        // An id with no row is skipped and is not reported as not removed.
                        if (contact == null)
                            continue;
                        context.Contacts.Remove(contact);
                        context.SaveChanges();
                    }
                }
                catch (Exception ex)
                {
                    // The failing id is logged and collected, and the loop goes on; for ids 1, 2
                    // and 3 where only 2 fails, the result is [2].
                    Trace.TraceError($"ContactsRepository.Remove({contactId})\n{ex.Message}");
                    notRemoved.Add(contactId);
                }
            }

            return notRemoved;
        }

        public void Update(Contact contact)
        {
            using (var context = new ContactsDbContext())
            {
                // Attach followed by Modified marks every column for update, so all fields of the
                // detached contact are written.
                context.Contacts.Attach(contact);
                context.Entry(contact).State = System.Data.Entity.EntityState.Modified;
                context.SaveChanges();
            }
        }
    }
}
