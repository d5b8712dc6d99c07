using PrilaDex.FK.Api.Interfaces.Services;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4
{
    [GeneratedCode("xsd", "4.8.9037.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2024/02/23/13325/")]
    [XmlRoot(ElementName = "Deklaracja", Namespace = "http://crd.gov.pl/wzor/2024/02/23/13325/")]
    public class CIT8E_4_Declaration : DeclarationCIT8Ev4_Base, IDeclarationModel
    {
        private string torefField;

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string schemaLocation
        {
            get
            {
                return this.torefField;
            }
            set
            {
                this.torefField = value;
            }
        }

        public CIT8E_4_Declaration()
        {
            schemaLocation = "http://crd.gov.pl/wzor/2024/02/23/13325/ http://crd.gov.pl/wzor/2024/02/23/13325/schemat.xsd";
        }

        public XmlSerializerNamespaces GetDeclarationModelNamespaces()
        {
            var xmlSerializerNamespace = new XmlSerializerNamespaces();

            xmlSerializerNamespace.Add("etd", "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2022/09/13/eD/DefinicjeTypy/");

            return xmlSerializerNamespace;
        }
    }
}
