using System;
using System.Collections.Generic;
using System.Linq;
using Contacts.ApplicationLayer.ApplicationServices;
using Contacts.ApplicationLayer.ApplicationServices.NewOffer;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.Repositories;
using Contacts.Interfaces.Repositories.NewOffer;
using Contacts.Interfaces.ViewsInterfaces;
using Contacts.ViewLayer;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// The services that 003's Contact Manager modules register and call (the module classes themselves hold WPF
    /// menu items and views, which do not load under Mono).
    /// </summary>
    public class ContactManagerModulesTests
    {
        /// <summary>The contacts table (SQL Server is not here): the contacts kept in a list.</summary>
        private class ContactsTable : IContactsRepository
        {
            public readonly List<Contact> Rows = new List<Contact>();
            public IQueryable<Contact> GetAllContactsIQueryable(WorkingContext workingContext) => Rows.AsQueryable();
            public Contact GetById(int contactId) => Rows.SingleOrDefault(c => c.ContactId == contactId);
            public List<int> Remove(IEnumerable<int> contactIds) => throw new NotSupportedException();
            public void Update(Contact contact) => Rows[Rows.FindIndex(c => c.ContactId == contact.ContactId)] = contact;
        }

        /// <summary>The offer documents table (SQL Server is not here): the ids each SQL filter selects.</summary>
        private class OfferDocumentsTable : INewOfferRepository
        {
            public readonly Dictionary<string, List<int>> Selected = new Dictionary<string, List<int>>();
            public readonly List<int> Deleted = new List<int>();
            public OfferDocument GetById(int offerId) => null;
            public List<int> GetIdsFor(string sqlFilter) => Selected.TryGetValue(sqlFilter, out var ids) ? ids : new List<int>();
            public bool Delete(int offerId) { Deleted.Add(offerId); return true; }
        }

        /// <summary>"Anonimizacja" (ContactsSQLModule's MakeContactAnonymous): the personal data go, the contractor and owner stay.</summary>
        [Fact]
        public void MakingAContactAnonymous_ClearsItsPersonalDataOnly()
        {
            var contacts = new ContactsTable();
            contacts.Rows.Add(new Contact { ContactId = 1, ContractorId = 5, OwnerId = 3, FirstName = "Jan", LastName = "Nowak", Email = "jan@example.com", Phone = "123" });
            contacts.Rows.Add(new Contact { ContactId = 2, FirstName = "Ewa" });
            var service = new ContactsApplicationService(contacts);

            service.MakeContactAnonymous(1);
            service.MakeContactAnonymous(99);

            var anonymous = contacts.GetById(1);
            Assert.Null(anonymous.FirstName ?? anonymous.LastName ?? anonymous.Email ?? anonymous.Phone);
            Assert.Equal((int?)5, anonymous.ContractorId);
            Assert.Equal(3, anonymous.OwnerId);
            Assert.Equal("Ewa", contacts.GetById(2).FirstName);
        }

        /// <summary>Removing offers from the offers card index (NewOfferSQLModule): the offers its selection filter picks go.</summary>
        [Fact]
        public void RemovingOffers_DeletesTheOffersTheSelectionFilterPicks()
        {
            var offers = new OfferDocumentsTable();
            offers.Selected["Id IN (4, 6)"] = new List<int> { 4, 6 };
            var service = new NewOfferService(offers);

            service.RemoveOffersFor("Id IN (4, 6)");
            service.RemoveOffersFor(string.Empty);

            Assert.Equal(new[] { 4, 6 }, offers.Deleted);
        }

        /// <summary>The calendar CalendarSQLModule puts in the status bar at each log-on stays there once.</summary>
        [Fact]
        public void TheStatusBarCalendar_IsAddedOnce_OverRepeatedLogOns()
        {
            var statusBar = new StatusBarItemsAdder();
            var calendar = new object();

            statusBar.AddControlToStatusBar(calendar, StatusBarControlAlignment.Left);
            statusBar.AddControlToStatusBar(calendar, StatusBarControlAlignment.Left);

            Assert.Same(calendar, statusBar.LeftItems.Single());
            Assert.Empty(statusBar.RightItems);
        }
    }
}
