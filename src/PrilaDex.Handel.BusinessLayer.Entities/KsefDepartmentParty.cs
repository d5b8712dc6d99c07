// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class KsefDepartmentParty
    {
        public int Id { get; set; }
        public int ContractorId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCountry { get; set; }
        public string ContractorNip { get; set; }
        public string ContractorNipUe { get; set; }
        public bool ContractorVies { get; set; }
        public string KsefDepartmentValue { get; set; }
        public string AddressName { get; set; }
        public string Country { get; set; }
        public string StreetFullAddress { get; set; }
        public string EORI { get; set; }
        public string GLN { get; set; }
        public string EmailThirdParty { get; set; }
        public string TelThirdParty { get; set; }
    }
}
