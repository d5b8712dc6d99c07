// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of DocumentContractorDataLight, written from that class, its subclasses and callers.
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using System;
using System.Collections.Generic;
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
