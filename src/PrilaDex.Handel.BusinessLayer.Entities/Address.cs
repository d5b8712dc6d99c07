// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class Address
    {
        public int Id { get; set; }
        public short Flag { get; set; }
        public int SubjectType { get; set; }
        public int? SubjectId { get; set; }
        public string Nip { get; set; }
        public string SubjectName { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string FlatNumber { get; set; }
        public int? CountryId { get; set; }
        public string AddressName { get; set; }
    }
}
