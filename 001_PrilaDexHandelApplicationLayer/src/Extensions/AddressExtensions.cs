/*
 * Formats an Address as a single line of the form "street house/apartment, postal place", trimming
 * each part and skipping any that are blank. Country is never read.
 */
using System;
using System.Linq;
using System.Text;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Extensions
{
     public static class AddressExtensions
     {
          public static string ToFullAddress(this Address address)
          {
               // A null address gives an empty string, not null.
               if (address == null)
                    return string.Empty;

               var sb = new StringBuilder();

               if (!string.IsNullOrWhiteSpace(address.Street))
                    sb.Append(address.Street.Trim());
               if (!string.IsNullOrWhiteSpace(address.HouseNo))
               {
                    if (sb.Length > 0)
                         sb.Append(" ");
                    sb.Append(address.HouseNo.Trim());
                    // The apartment number is joined to the house number with a slash, so street
                    // "Main", house "5" and apartment "2" give "Main 5/2".
                    if (!string.IsNullOrWhiteSpace(address.ApartmentNo))
                    {
                         sb.Append("/");
                         sb.Append(address.ApartmentNo.Trim());
                    }
               }
               else if (!string.IsNullOrWhiteSpace(address.ApartmentNo))
               {
                    if (sb.Length > 0)
                         sb.Append(" ");
                    // When there is no house number the apartment still gets its slash, so street
                    // "Main" with apartment "2" gives "Main /2".
                    sb.Append("/");
                    sb.Append(address.ApartmentNo.Trim());
               }

               // The postal code and place are built in a separate buffer so the comma goes in
               // only when both halves have text.
               var sb2 = new StringBuilder();
               if (!string.IsNullOrWhiteSpace(address.PostalCode))
                    sb2.Append(address.PostalCode.Trim());
               if (!string.IsNullOrWhiteSpace(address.Place))
               {
                    if (sb2.Length > 0)
                         sb2.Append(" ");
                    sb2.Append(address.Place.Trim());
               }

               // With no street, house or apartment, the result is just "postal place" with no
               // leading comma.
               if (sb.Length > 0 && sb2.Length > 0)
                    sb.Append(", ");

               sb.Append(sb2);

               return sb.ToString().Trim();
          }
     }
}
