// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class KsefDepartment
    {
        public int STPostOfficeAddressesId { get; set; }
        public string KsefDepartmentValue { get; set; }
        public string FirstNameThirdParty { get; set; }
        public string SurnameThirdParty { get; set; }
        public string TelThirdParty { get; set; }
        public string EmailThirdParty { get; set; }
        public string GLN { get; set; }
        public string EORI { get; set; }
    }
}
