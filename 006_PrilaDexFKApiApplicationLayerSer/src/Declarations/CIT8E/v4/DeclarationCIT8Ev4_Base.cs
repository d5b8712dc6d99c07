using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4
{
    [GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2024/02/23/13325/")]
    [XmlRootAttribute(Namespace = "http://crd.gov.pl/wzor/2024/02/23/13325/", IsNullable = false)]
    public class DeclarationCIT8Ev4_Base
    {
        private TNaglowek naglowekField;
        private DeklaracjaPodmiot1 podmiot1Field;
        private DeklaracjaPozycjeSzczegolowe pozycjeSzczegoloweField;
        private decimal pouczeniaField;
        private DeklaracjaZalaczniki zalacznikiField;

        public TNaglowek Naglowek
        {
            get
            {
                return this.naglowekField;
            }
            set
            {
                this.naglowekField = value;
            }
        }

        public DeklaracjaPodmiot1 Podmiot1
        {
            get
            {
                return this.podmiot1Field;
            }
            set
            {
                this.podmiot1Field = value;
            }
        }

        public DeklaracjaPozycjeSzczegolowe PozycjeSzczegolowe
        {
            get
            {
                return this.pozycjeSzczegoloweField;
            }
            set
            {
                this.pozycjeSzczegoloweField = value;
            }
        }

        public decimal Pouczenia
        {
            get
            {
                return this.pouczeniaField;
            }
            set
            {
                this.pouczeniaField = value;
            }
        }

        public DeklaracjaZalaczniki Zalaczniki
        {
            get
            {
                return this.zalacznikiField;
            }
            set
            {
                this.zalacznikiField = value;
            }
        }
    }
}
