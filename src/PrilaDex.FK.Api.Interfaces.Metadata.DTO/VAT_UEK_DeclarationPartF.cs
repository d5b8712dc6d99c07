/*
 * Holds one part F row of VAT-UEK as seven metadata wrappers: two ints (Id, FieldNumber), four
 * strings (CorrectionStatus, CountryCode, VATIdentNumber, VATIdentNumber2) and one bool
 * (Corrected). It is the row type of VAT_UEK_Declaration.PartF. It is also the element type that
 * IVAT_UEDeclarationRepository.ReadVATUESectionFAsXML returns.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>A row of part F of VAT-UEK: one field's 'Było' (was) or 'Jest' (is) value.</summary>
    public class VAT_UEK_DeclarationPartF : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// An int, so the field number is kept as a number rather than as text.
        /// </summary>
        [XmlElement("FieldNumber")]
        public virtual ISimpleTypeWrapper<int> FieldNumber => GetProp(nameof(FieldNumber), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// A plain string wrapper; nothing in this type limits which texts it may hold.
        /// </summary>
        [XmlElement("CorrectionStatus")]
        public virtual ISimpleTypeWrapper<string> CorrectionStatus => GetProp(nameof(CorrectionStatus), () => new SimpleTypeWrapper<string>());

        [XmlElement("CountryCode")]
        public virtual ISimpleTypeWrapper<string> CountryCode => GetProp(nameof(CountryCode), () => new SimpleTypeWrapper<string>());

        [XmlElement("VATIdentNumber")]
        public virtual ISimpleTypeWrapper<string> VATIdentNumber => GetProp(nameof(VATIdentNumber), () => new SimpleTypeWrapper<string>());

        [XmlElement("VATIdentNumber2")]
        public virtual ISimpleTypeWrapper<string> VATIdentNumber2 => GetProp(nameof(VATIdentNumber2), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// A bool flag that is stored separately from the CorrectionStatus text.
        /// </summary>
        [XmlElement("Corrected")]
        public virtual ISimpleTypeWrapper<bool> Corrected => GetProp(nameof(Corrected), () => new SimpleTypeWrapper<bool>());
    }
}
