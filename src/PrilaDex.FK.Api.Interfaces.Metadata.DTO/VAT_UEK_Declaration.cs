/*
 * Models a VAT-UEK declaration as metadata: an int Id and a PartF collection of rows.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>VAT-UEK (correction of VAT-UE) declaration in its metadata form: its part F rows.</summary>
    public class VAT_UEK_Declaration : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// Unlike the scalar properties, this GetProp call also receives the row type's name and
        /// Type. That ties the CollectionTypeWrapper to VAT_UEK_DeclarationPartF rows.
        /// </summary>
        [XmlElement("PartF")]
        public virtual ICollectionTypeWrapper PartF => GetProp(nameof(PartF), nameof(VAT_UEK_DeclarationPartF), typeof(VAT_UEK_DeclarationPartF), () => new CollectionTypeWrapper());
    }
}
