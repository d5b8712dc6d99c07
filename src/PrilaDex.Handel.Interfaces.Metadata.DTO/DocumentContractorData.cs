// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of DocumentContractorDataLight, written from that class, its subclasses and callers.
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using Symfonia.Common.Subjects.Persons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Contractor (or receiver) data block of a document in its metadata form.</summary>
    public class DocumentContractorData : ComplexTypeWrapper
    {
        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name => GetProp(nameof(Name), () => new SimpleTypeWrapper<string>());

        [XmlElement("NIP")]
        public virtual ISimpleTypeWrapper<string> NIP => GetProp(nameof(NIP), () => new SimpleTypeWrapper<string>());

        [XmlElement("KsefDepartmentValue")]
        public virtual ISimpleTypeWrapper<string> KsefDepartmentValue => GetProp(nameof(KsefDepartmentValue), () => new SimpleTypeWrapper<string>());

        [XmlElement("SurnameThirdParty")]
        public virtual ISimpleTypeWrapper<string> SurnameThirdParty => GetProp(nameof(SurnameThirdParty), () => new SimpleTypeWrapper<string>());

        [XmlElement("FirstNameThirdParty")]
        public virtual ISimpleTypeWrapper<string> FirstNameThirdParty => GetProp(nameof(FirstNameThirdParty), () => new SimpleTypeWrapper<string>());

        [XmlElement("EmailThirdParty")]
        public virtual ISimpleTypeWrapper<string> EmailThirdParty => GetProp(nameof(EmailThirdParty), () => new SimpleTypeWrapper<string>());

        [XmlElement("TelThirdParty")]
        public virtual ISimpleTypeWrapper<string> TelThirdParty => GetProp(nameof(TelThirdParty), () => new SimpleTypeWrapper<string>());

        [XmlElement("Address")]
        public virtual Address Address => GetProp(nameof(Address), () => new Address());

        /// <summary>No contractor data: neither a name nor a NIP.</summary>
        public bool IsEmpty() => string.IsNullOrEmpty(Name.Value) && string.IsNullOrEmpty(NIP.Value);

        /// <summary>
        /// Warns on the NIP when a Polish NIP (digits, optionally after "PL") does not have a valid
        /// check digit; empty, foreign and "R:"/"P:" numbers are not checked. The caption names the
        /// field in the message.
        /// </summary>
        public void ValidateNip(string caption)
        {
            var nip = NIP.Value;
            if (string.IsNullOrWhiteSpace(nip) || nip.StartsWith("R:", StringComparison.InvariantCultureIgnoreCase) || nip.StartsWith("P:", StringComparison.InvariantCultureIgnoreCase))
                return;
            if (nip.StartsWith("PL", StringComparison.InvariantCultureIgnoreCase))
                nip = nip.Substring(2);
            if (nip.Any(char.IsLetter))
                return;
            if (FPersons.CheckNIP(nip, out var isNip).Success && !isNip)
                NIP.AddWarning($"{caption}: Podany numer NIP jest niezgodny ze zdefiniowaną w ustawieniach strukturą numeru.");
        }

        /// <summary>Takes the KSeF department of the party and its contact person; null empties them.</summary>
        public void CopyFromKSefDepartment(KsefDepartmentDTO ksefDepartment)
        {
            KsefDepartmentValue.Value = ksefDepartment?.KsefDepartmentValue;
            SurnameThirdParty.Value = ksefDepartment?.SurnameThirdParty;
            FirstNameThirdParty.Value = ksefDepartment?.FirstNameThirdParty;
            EmailThirdParty.Value = ksefDepartment?.EmailThirdParty;
            TelThirdParty.Value = ksefDepartment?.TelThirdParty;
        }
    }
}
