/*
 * Describes a bar code entry as a ComplexTypeWrapper with four get-only virtual properties. Each
 * is fetched through GetProp by its nameof name, with a factory for a default wrapper.
 * BarCodeLight holds the same fields as plain values.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Database.Interfaces;
using PrilaDex.Common.Application.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class BarCode : ComplexTypeWrapper
    {

        [System.Xml.Serialization.XmlElement("Id")]
        virtual public ISimpleTypeWrapper<int> Id { get { return GetProp(nameof(Id), () => new SimpleTypeWrapper<int>()); } }


        /// <summary>
        /// Unlike the other members, UnitTypeGuid uses a DictionaryTypeWrapper&lt;Guid&gt;, and its
        /// factory passes a fixed encoded string to the constructor. Any edit to that string
        /// changes what the wrapper is built with.
        /// </summary>
        [System.Xml.Serialization.XmlElement("UnitTypeGuid")]
        virtual public IDictionaryTypeWrapper<Guid> UnitTypeGuid { get { return GetProp(nameof(UnitTypeGuid), () => new DictionaryTypeWrapper<Guid>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9Ikd1aWQiPg0KICA8RmlsdGVycz4NCiAgICA8UmVsYXRlZERhdGFGaWx0ZXIgRGF0YVR5cGU9IlRyYWRlRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1VuaXRUeXBlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); } }


        [System.Xml.Serialization.XmlElement("BarCodeValue")]
        virtual public ISimpleTypeWrapper<string> BarCodeValue { get { return GetProp(nameof(BarCodeValue), () => new SimpleTypeWrapper<string>()); } }


        [System.Xml.Serialization.XmlElement("SendToKSeF")]
        virtual public ISimpleTypeWrapper<bool> SendToKSeF { get { return GetProp(nameof(SendToKSeF), () => new SimpleTypeWrapper<bool>()); } }

    }
}
