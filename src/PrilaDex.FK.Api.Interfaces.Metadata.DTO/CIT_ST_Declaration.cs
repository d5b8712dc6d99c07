/*
 * Bundles the two CIT-ST facility lists, part B and part E, under one Id. Each list comes from
 * GetProp with its name, its row class given both as a name and as a Type, and a factory for an
 * empty CollectionTypeWrapper.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>CIT-ST declaration (facilities by commune) in its metadata form: part B (facilities, CIT/A) and part E rows.</summary>
    public class CIT_ST_Declaration : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        [XmlElement("PartB")]
        public virtual ICollectionTypeWrapper PartB => GetProp(nameof(PartB), nameof(CIT_ST_DeclarationPartB), typeof(CIT_ST_DeclarationPartB), () => new CollectionTypeWrapper());

        [XmlElement("PartE")]
        public virtual ICollectionTypeWrapper PartE => GetProp(nameof(PartE), nameof(CIT_ST_DeclarationPartE), typeof(CIT_ST_DeclarationPartE), () => new CollectionTypeWrapper());
    }
}
