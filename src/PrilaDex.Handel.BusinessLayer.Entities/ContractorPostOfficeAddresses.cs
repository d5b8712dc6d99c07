// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class ContractorPostOfficeAddresses
    {
        public int Id { get; set; }
        public int Khid { get; set; }
        public string AddressName { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostCode { get; set; }
        public string Place { get; set; }
        public string Country { get; set; }
    }
}
