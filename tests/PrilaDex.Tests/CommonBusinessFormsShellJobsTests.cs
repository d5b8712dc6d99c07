/*
 * Resolves the shell's metadata DTO factory once and builds form DTOs from it: an Address from
 * XML, and ContactPersons and a Contractor with nothing in them. The tests call the DTOs' own
 * methods and check the values and messages they leave behind. These methods build the full
 * address and check the postal code, copy from the taxpayer registry's DTOs, keep track of which
 * contact details are defaults, and copy contact details into a contractor's contact.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;
using CMType = PrilaDex.Common.Business.Interfaces.Metadata.DTO.ContactDetail.CMType;

namespace PrilaDex.Tests
{
    /// <summary>Part 012's own jobs (its form DTOs: the address, the contact person's contact details) over the Shell's metadata DTO factory.</summary>
    public class CommonBusinessFormsShellJobsTests
    {
        /// <summary>
        /// Shared by all the class's tests and built on first use, so the shell runs once.
        /// </summary>
        static readonly Lazy<IMetadataDTOFactory> Factory = new Lazy<IMetadataDTOFactory>(() =>
        {
            var shell = new HeadlessShell();
            shell.Run();
            return shell.Container.GetContainer().Resolve<IMetadataDTOFactory>();
        });

        [Fact]
        public void TheAddressGivesItsFullAddressAndWarnsOfAWrongPolishPostalCodeOnTheFieldAsked()
        {
            var address = Factory.Value.CreateFromData<Address>(XDocument.Parse(
                "<Address><Country>PL</Country><Street>Długa</Street><HouseNo>5</HouseNo><PostalCode>00-950</PostalCode><Place>Warszawa</Place></Address>"));
            // The full address is built as the street and house number, then the postal code and
            // place.
            Assert.Equal("Długa 5, 00-950 Warszawa", address.GetFullAddress());
            Assert.True(address.PostalCodeValidate());
            Assert.Empty(address.MetadataService.Messages);

            // A registry address not split into parts goes whole into the street; no country is Poland.
            address.CopyFrom(new TaxPayerAddressDTO { Address = "Rynek 1/2", Street = "Rynek", City = "Kraków", PostalCode = "31042" });
            Assert.Equal("PL", address.Country.Value);
            Assert.Equal("Rynek 1/2, 31042 Kraków", address.FullAddress.Value);
            // The code 31042 has no hyphen, yet the method still returns true: the passed message
            // is added as a warning tied to the FullAddress field, not as an error.
            Assert.True(address.PostalCodeValidate("Zły kod", true)); // a warning, not an error
            var warning = address.MetadataService.Messages.Single();
            Assert.Equal(MessageSeverity.Warning, warning.Severity);
            Assert.EndsWith("FullAddress", warning.XPath);

            address.Country.Value = "DE";
            address.PostalCode.Value = "10115";
            Assert.True(address.PostalCodeValidate());
            // A German code is not held to the Polish pattern, and the earlier warning stays
            // because a passing check does not clear messages.
            Assert.Single(address.MetadataService.Messages);

            address.Clear();
            // Clearing resets the country to PL rather than leaving it empty.
            Assert.Equal(("PL", ""), (address.Country.Value, address.FullAddress.Value));
        }

        [Fact]
        public void AContactDetailIsTheDefaultOnlyWhereNoCompatibleOneIsAndTheRegistrysPhoneReplacesThem()
        {
            var person = Factory.Value.Empty<ContactPerson>();
            person.AddContactDetail(CMType.PrivatePhone, "601 000 001");
            person.AddContactDetail(CMType.Phone, "22 000 00 01", "biuro");
            person.AddContactDetail(CMType.Email, "jan@firma.pl");
            bool[] Defaults() => Enumerable.Range(0, person.ContactDetails.Count).Select(i => person.ContactDetails.Get<ContactDetail>(i).IsDefault.Value).ToArray();
            // The first private phone becomes the default. The office phone does not, because a
            // compatible default already exists. The e-mail, being first of its own kind, does.
            Assert.Equal(new[] { true, false, true }, Defaults());
            Assert.Equal(0, person.GetDefaultContactDetailIndex());

            var office = person.ContactDetails.Get<ContactDetail>(1);
            // The private phone's icon value is "2"; the office phone keeps its content and
            // comment.
            Assert.Equal(("2", "22 000 00 01", "biuro"), (person.ContactDetails.Get<ContactDetail>(0).TypeIcon.Value, office.Content.Value, office.Comment.Value));
            office.IsDefault.Value = true;
            // With the office phone marked default, ClearDefault drops the other phone's default
            // and leaves the e-mail's default alone.
            person.ClearDefault(office);
            Assert.Equal(new[] { false, true, true }, Defaults());

            // No phone or e-mail from the registry keeps the details; an entry without city or address keeps the address.
            person.Address.Place.Value = "Gdańsk";
            person.CopyFrom(new TaxPayerDataDTO { Name = "Firma Sp. z o.o.", Addresses = { new TaxPayerAddressDTO { Street = "Polna" } } });
            // The address place is set first so the second copy can show it kept when the registry
            // gives no city.
            Assert.Equal((3, "Gdańsk"), (person.ContactDetails.Count, person.Address.Place.Value));

            person.CopyFrom(new TaxPayerDataDTO { Name = "Firma", Phone = "58 000 00 00", Addresses = { new TaxPayerAddressDTO { City = "Sopot" } } });
            // A registry phone replaces all three details with a single default phone.
            Assert.Equal(new[] { true }, Defaults());
            Assert.Equal(("58 000 00 00", "Sopot"), (person.ContactDetails.Get<ContactDetail>(0).Content.Value, person.Address.Place.Value));
        }
        [Fact]
        public void TheContractorsContactTakesTwoPhonesAndTheFirstOfEachOtherTypeFromTheContactDetails()
        {
            // The details mix types, an empty private phone and repeated types, to show which ones
            // the contractor's contact takes.
            var person = Factory.Value.Empty<ContactPerson>();
            foreach (var (type, content) in new[] { (CMType.Phone, "111"), (CMType.PrivatePhone, ""), (CMType.PrivatePhone, "222"), (CMType.Phone, "333"),
                (CMType.Other, "skype"), (CMType.Email, "a@b.pl"), (CMType.Email, "c@d.pl"), (CMType.Fax, "444"), (CMType.WWW, "firma.pl") })
                person.AddContactDetail(type, content);
            var contact = Factory.Value.Create<Contractor>("Contractor", true).ContactPerson;
            // Each contact detail is copied in list order, so "first" below means first in this
            // order.
            for (int i = 0; i < person.ContactDetails.Count; i++)
                contact.CopyFrom(person.ContactDetails.Get<ContactDetail>(i));

            // Telephone1 gets 111 and Telephone2 gets 222; the empty private phone takes no slot
            // and 333 is left out. Only the first e-mail is kept, and the Other entry has no
            // field.
            Assert.Equal(("111", "222", "a@b.pl", "444", "firma.pl"),
                (contact.Telephone1.Value, contact.Telephone2.Value, contact.Email.Value, contact.Fax.Value, contact.Website.Value));
        }
    }
}
