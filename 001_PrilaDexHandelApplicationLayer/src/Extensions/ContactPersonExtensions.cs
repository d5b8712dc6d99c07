/*
 * Read helpers for a contractor contact person. They join the first name and surname, format an
 * address by copying the person's fields into an Address and reusing ToFullAddress, and pick the
 * default email or business phone from ContactDetails. Each helper returns null for a null person.
 */
using System;
using System.Linq;
using System.Text;
using PrilaDex.Common.Business.Interfaces.ContactPersons.DTO;
using PrilaDex.Common.Business.Interfaces.ContactPersons.Enums;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Extensions
{
     public static class ContactPersonExtensions
     {
          /// <summary>
          /// Blank name parts are skipped, so a person with only a surname yields just the trimmed
          /// surname. When both parts are blank the result is an empty string rather than null.
          /// </summary>
          public static string GetName(this ContractorContactPersonDTO person)
          {
               if (person == null)
                    return null;

               var sb = new StringBuilder();

               if (!string.IsNullOrWhiteSpace(person.FirstName))
                    sb.Append(person.FirstName.Trim());
               if (!string.IsNullOrWhiteSpace(person.SurName))
               {
                    if (sb.Length > 0)
                         sb.Append(" ");
                    sb.Append(person.SurName.Trim());
               }

               return sb.ToString().Trim();
          }

          public static string GetFullAddress(this ContractorContactPersonDTO person)
          {
               if (person == null)
                    return null;

               // Only a null or empty place gives null here, even if the street or postal code is
               // filled. A place made only of whitespace passes this check and is then dropped by
               // ToFullAddress.
               if (string.IsNullOrEmpty(person.Place))
                    return null;

               var add = new Address
               {
                    Country = person.Country,
                    PostalCode = person.PostalCode,
                    Place = person.Place,
                    Street = person.Street,
                    HouseNo = person.HouseNo,
                    ApartmentNo = person.ApartmentNo
               };

               return add.ToFullAddress();
          }

          public static string GetDefaultEmail(this ContractorContactPersonDTO person)
          {
               if (person == null)
                    return null;

               // Takes the first detail that has IsDefault set and the Email type. A null
               // ContactDetails list or no matching entry gives null.
               return person.ContactDetails?.FirstOrDefault(x => x.IsDefault && x.Type == ContactDetailType.Email)?.Content;
          }

          public static string GetDefaultBusinessPhone(this ContractorContactPersonDTO person)
          {
               if (person == null)
                    return null;

               return person.ContactDetails?.FirstOrDefault(x => x.IsDefault && x.Type == ContactDetailType.BusinessPhone)?.Content;
          }
     }
}
