namespace PrilaDex.Common.Business.Interfaces.TerytAPI_ServiceReference {
    using System.Runtime.Serialization;
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="JednostkaNomenklaturyNTS", Namespace="http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class JednostkaNomenklaturyNTS : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string GMIField;
        
        [OptionalFieldAttribute()]
        private string NAZWAField;
        
        [OptionalFieldAttribute()]
        private string NAZWA_DODField;
        
        [OptionalFieldAttribute()]
        private string PODREGField;
        
        [OptionalFieldAttribute()]
        private string POWField;
        
        [OptionalFieldAttribute()]
        private string POZIOMField;
        
        [OptionalFieldAttribute()]
        private string REGIONField;
        
        [OptionalFieldAttribute()]
        private string RODZField;
        
        [OptionalFieldAttribute()]
        private string STAN_NAField;
        
        [OptionalFieldAttribute()]
        private string WOJField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string GMI {
            get {
                return this.GMIField;
            }
            set {
                if ((object.ReferenceEquals(this.GMIField, value) != true)) {
                    this.GMIField = value;
                    this.RaisePropertyChanged("GMI");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string NAZWA {
            get {
                return this.NAZWAField;
            }
            set {
                if ((object.ReferenceEquals(this.NAZWAField, value) != true)) {
                    this.NAZWAField = value;
                    this.RaisePropertyChanged("NAZWA");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string NAZWA_DOD {
            get {
                return this.NAZWA_DODField;
            }
            set {
                if ((object.ReferenceEquals(this.NAZWA_DODField, value) != true)) {
                    this.NAZWA_DODField = value;
                    this.RaisePropertyChanged("NAZWA_DOD");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string PODREG {
            get {
                return this.PODREGField;
            }
            set {
                if ((object.ReferenceEquals(this.PODREGField, value) != true)) {
                    this.PODREGField = value;
                    this.RaisePropertyChanged("PODREG");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string POW {
            get {
                return this.POWField;
            }
            set {
                if ((object.ReferenceEquals(this.POWField, value) != true)) {
                    this.POWField = value;
                    this.RaisePropertyChanged("POW");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string POZIOM {
            get {
                return this.POZIOMField;
            }
            set {
                if ((object.ReferenceEquals(this.POZIOMField, value) != true)) {
                    this.POZIOMField = value;
                    this.RaisePropertyChanged("POZIOM");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string REGION {
            get {
                return this.REGIONField;
            }
            set {
                if ((object.ReferenceEquals(this.REGIONField, value) != true)) {
                    this.REGIONField = value;
                    this.RaisePropertyChanged("REGION");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string RODZ {
            get {
                return this.RODZField;
            }
            set {
                if ((object.ReferenceEquals(this.RODZField, value) != true)) {
                    this.RODZField = value;
                    this.RaisePropertyChanged("RODZ");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string STAN_NA {
            get {
                return this.STAN_NAField;
            }
            set {
                if ((object.ReferenceEquals(this.STAN_NAField, value) != true)) {
                    this.STAN_NAField = value;
                    this.RaisePropertyChanged("STAN_NA");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string WOJ {
            get {
                return this.WOJField;
            }
            set {
                if ((object.ReferenceEquals(this.WOJField, value) != true)) {
                    this.WOJField = value;
                    this.RaisePropertyChanged("WOJ");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="UlicaDrzewo", Namespace="http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class UlicaDrzewo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string CechaField;
        
        [OptionalFieldAttribute()]
        private string GmiField;
        
        [OptionalFieldAttribute()]
        private string IdentyfikatorMiejscowosciField;
        
        [OptionalFieldAttribute()]
        private string IdentyfikatorMiejscowosciPodstawowejField;
        
        [OptionalFieldAttribute()]
        private int IndeksKluczaField;
        
        [OptionalFieldAttribute()]
        private string Nazwa1Field;
        
        [OptionalFieldAttribute()]
        private string Nazwa2Field;
        
        [OptionalFieldAttribute()]
        private string NazwaCechyField;
        
        [OptionalFieldAttribute()]
        private string PowField;
        
        [OptionalFieldAttribute()]
        private string RodzGmiField;
        
        [OptionalFieldAttribute()]
        private string StanNaField;
        
        [OptionalFieldAttribute()]
        private string SymbolUlicyField;
        
        [OptionalFieldAttribute()]
        private string WojField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Cecha {
            get {
                return this.CechaField;
            }
            set {
                if ((object.ReferenceEquals(this.CechaField, value) != true)) {
                    this.CechaField = value;
                    this.RaisePropertyChanged("Cecha");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Gmi {
            get {
                return this.GmiField;
            }
            set {
                if ((object.ReferenceEquals(this.GmiField, value) != true)) {
                    this.GmiField = value;
                    this.RaisePropertyChanged("Gmi");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string IdentyfikatorMiejscowosci {
            get {
                return this.IdentyfikatorMiejscowosciField;
            }
            set {
                if ((object.ReferenceEquals(this.IdentyfikatorMiejscowosciField, value) != true)) {
                    this.IdentyfikatorMiejscowosciField = value;
                    this.RaisePropertyChanged("IdentyfikatorMiejscowosci");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string IdentyfikatorMiejscowosciPodstawowej {
            get {
                return this.IdentyfikatorMiejscowosciPodstawowejField;
            }
            set {
                if ((object.ReferenceEquals(this.IdentyfikatorMiejscowosciPodstawowejField, value) != true)) {
                    this.IdentyfikatorMiejscowosciPodstawowejField = value;
                    this.RaisePropertyChanged("IdentyfikatorMiejscowosciPodstawowej");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int IndeksKlucza {
            get {
                return this.IndeksKluczaField;
            }
            set {
                if ((this.IndeksKluczaField.Equals(value) != true)) {
                    this.IndeksKluczaField = value;
                    this.RaisePropertyChanged("IndeksKlucza");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Nazwa1 {
            get {
                return this.Nazwa1Field;
            }
            set {
                if ((object.ReferenceEquals(this.Nazwa1Field, value) != true)) {
                    this.Nazwa1Field = value;
                    this.RaisePropertyChanged("Nazwa1");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Nazwa2 {
            get {
                return this.Nazwa2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Nazwa2Field, value) != true)) {
                    this.Nazwa2Field = value;
                    this.RaisePropertyChanged("Nazwa2");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string NazwaCechy {
            get {
                return this.NazwaCechyField;
            }
            set {
                if ((object.ReferenceEquals(this.NazwaCechyField, value) != true)) {
                    this.NazwaCechyField = value;
                    this.RaisePropertyChanged("NazwaCechy");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Pow {
            get {
                return this.PowField;
            }
            set {
                if ((object.ReferenceEquals(this.PowField, value) != true)) {
                    this.PowField = value;
                    this.RaisePropertyChanged("Pow");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string RodzGmi {
            get {
                return this.RodzGmiField;
            }
            set {
                if ((object.ReferenceEquals(this.RodzGmiField, value) != true)) {
                    this.RodzGmiField = value;
                    this.RaisePropertyChanged("RodzGmi");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string StanNa {
            get {
                return this.StanNaField;
            }
            set {
                if ((object.ReferenceEquals(this.StanNaField, value) != true)) {
                    this.StanNaField = value;
                    this.RaisePropertyChanged("StanNa");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SymbolUlicy {
            get {
                return this.SymbolUlicyField;
            }
            set {
                if ((object.ReferenceEquals(this.SymbolUlicyField, value) != true)) {
                    this.SymbolUlicyField = value;
                    this.RaisePropertyChanged("SymbolUlicy");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Woj {
            get {
                return this.WojField;
            }
            set {
                if ((object.ReferenceEquals(this.WojField, value) != true)) {
                    this.WojField = value;
                    this.RaisePropertyChanged("Woj");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="Miejscowosc", Namespace="http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class Miejscowosc : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string GmiRodzajField;
        
        [OptionalFieldAttribute()]
        private string GmiSymbolField;
        
        [OptionalFieldAttribute()]
        private string GminaField;
        
        [OptionalFieldAttribute()]
        private string NazwaField;
        
        [OptionalFieldAttribute()]
        private string PowSymbolField;
        
        [OptionalFieldAttribute()]
        private string PowiatField;
        
        [OptionalFieldAttribute()]
        private string SymbolField;
        
        [OptionalFieldAttribute()]
        private string WojSymbolField;
        
        [OptionalFieldAttribute()]
        private string WojewodztwoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string GmiRodzaj {
            get {
                return this.GmiRodzajField;
            }
            set {
                if ((object.ReferenceEquals(this.GmiRodzajField, value) != true)) {
                    this.GmiRodzajField = value;
                    this.RaisePropertyChanged("GmiRodzaj");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string GmiSymbol {
            get {
                return this.GmiSymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.GmiSymbolField, value) != true)) {
                    this.GmiSymbolField = value;
                    this.RaisePropertyChanged("GmiSymbol");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Gmina {
            get {
                return this.GminaField;
            }
            set {
                if ((object.ReferenceEquals(this.GminaField, value) != true)) {
                    this.GminaField = value;
                    this.RaisePropertyChanged("Gmina");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Nazwa {
            get {
                return this.NazwaField;
            }
            set {
                if ((object.ReferenceEquals(this.NazwaField, value) != true)) {
                    this.NazwaField = value;
                    this.RaisePropertyChanged("Nazwa");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string PowSymbol {
            get {
                return this.PowSymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.PowSymbolField, value) != true)) {
                    this.PowSymbolField = value;
                    this.RaisePropertyChanged("PowSymbol");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Powiat {
            get {
                return this.PowiatField;
            }
            set {
                if ((object.ReferenceEquals(this.PowiatField, value) != true)) {
                    this.PowiatField = value;
                    this.RaisePropertyChanged("Powiat");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Symbol {
            get {
                return this.SymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.SymbolField, value) != true)) {
                    this.SymbolField = value;
                    this.RaisePropertyChanged("Symbol");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string WojSymbol {
            get {
                return this.WojSymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.WojSymbolField, value) != true)) {
                    this.WojSymbolField = value;
                    this.RaisePropertyChanged("WojSymbol");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Wojewodztwo {
            get {
                return this.WojewodztwoField;
            }
            set {
                if ((object.ReferenceEquals(this.WojewodztwoField, value) != true)) {
                    this.WojewodztwoField = value;
                    this.RaisePropertyChanged("Wojewodztwo");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="MiejscowoscPelna", Namespace="http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class MiejscowoscPelna : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string GmiRodzajField;
        
        [OptionalFieldAttribute()]
        private string GmiSymbolField;
        
        [OptionalFieldAttribute()]
        private string GminaField;
        
        [OptionalFieldAttribute()]
        private string MzField;
        
        [OptionalFieldAttribute()]
        private string NMSKField;
        
        [OptionalFieldAttribute()]
        private string NMSTField;
        
        [OptionalFieldAttribute()]
        private string NazwaField;
        
        [OptionalFieldAttribute()]
        private string PowSymbolField;
        
        [OptionalFieldAttribute()]
        private string PowiatField;
        
        [OptionalFieldAttribute()]
        private string RMField;
        
        [OptionalFieldAttribute()]
        private string RMNazwaField;
        
        [OptionalFieldAttribute()]
        private string SymBMField;
        
        [OptionalFieldAttribute()]
        private string SymbolField;
        
        [OptionalFieldAttribute()]
        private string SymbolPodstField;
        
        [OptionalFieldAttribute()]
        private string SymbolStatField;
        
        [OptionalFieldAttribute()]
        private string WojSymbolField;
        
        [OptionalFieldAttribute()]
        private string WojewodztwoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string GmiRodzaj {
            get {
                return this.GmiRodzajField;
            }
            set {
                if ((object.ReferenceEquals(this.GmiRodzajField, value) != true)) {
                    this.GmiRodzajField = value;
                    this.RaisePropertyChanged("GmiRodzaj");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string GmiSymbol {
            get {
                return this.GmiSymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.GmiSymbolField, value) != true)) {
                    this.GmiSymbolField = value;
                    this.RaisePropertyChanged("GmiSymbol");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Gmina {
            get {
                return this.GminaField;
            }
            set {
                if ((object.ReferenceEquals(this.GminaField, value) != true)) {
                    this.GminaField = value;
                    this.RaisePropertyChanged("Gmina");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Mz {
            get {
                return this.MzField;
            }
            set {
                if ((object.ReferenceEquals(this.MzField, value) != true)) {
                    this.MzField = value;
                    this.RaisePropertyChanged("Mz");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string NMSK {
            get {
                return this.NMSKField;
            }
            set {
                if ((object.ReferenceEquals(this.NMSKField, value) != true)) {
                    this.NMSKField = value;
                    this.RaisePropertyChanged("NMSK");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string NMST {
            get {
                return this.NMSTField;
            }
            set {
                if ((object.ReferenceEquals(this.NMSTField, value) != true)) {
                    this.NMSTField = value;
                    this.RaisePropertyChanged("NMST");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Nazwa {
            get {
                return this.NazwaField;
            }
            set {
                if ((object.ReferenceEquals(this.NazwaField, value) != true)) {
                    this.NazwaField = value;
                    this.RaisePropertyChanged("Nazwa");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string PowSymbol {
            get {
                return this.PowSymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.PowSymbolField, value) != true)) {
                    this.PowSymbolField = value;
                    this.RaisePropertyChanged("PowSymbol");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Powiat {
            get {
                return this.PowiatField;
            }
            set {
                if ((object.ReferenceEquals(this.PowiatField, value) != true)) {
                    this.PowiatField = value;
                    this.RaisePropertyChanged("Powiat");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string RM {
            get {
                return this.RMField;
            }
            set {
                if ((object.ReferenceEquals(this.RMField, value) != true)) {
                    this.RMField = value;
                    this.RaisePropertyChanged("RM");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string RMNazwa {
            get {
                return this.RMNazwaField;
            }
            set {
                if ((object.ReferenceEquals(this.RMNazwaField, value) != true)) {
                    this.RMNazwaField = value;
                    this.RaisePropertyChanged("RMNazwa");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SymBM {
            get {
                return this.SymBMField;
            }
            set {
                if ((object.ReferenceEquals(this.SymBMField, value) != true)) {
                    this.SymBMField = value;
                    this.RaisePropertyChanged("SymBM");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Symbol {
            get {
                return this.SymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.SymbolField, value) != true)) {
                    this.SymbolField = value;
                    this.RaisePropertyChanged("Symbol");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SymbolPodst {
            get {
                return this.SymbolPodstField;
            }
            set {
                if ((object.ReferenceEquals(this.SymbolPodstField, value) != true)) {
                    this.SymbolPodstField = value;
                    this.RaisePropertyChanged("SymbolPodst");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SymbolStat {
            get {
                return this.SymbolStatField;
            }
            set {
                if ((object.ReferenceEquals(this.SymbolStatField, value) != true)) {
                    this.SymbolStatField = value;
                    this.RaisePropertyChanged("SymbolStat");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string WojSymbol {
            get {
                return this.WojSymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.WojSymbolField, value) != true)) {
                    this.WojSymbolField = value;
                    this.RaisePropertyChanged("WojSymbol");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Wojewodztwo {
            get {
                return this.WojewodztwoField;
            }
            set {
                if ((object.ReferenceEquals(this.WojewodztwoField, value) != true)) {
                    this.WojewodztwoField = value;
                    this.RaisePropertyChanged("Wojewodztwo");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="RodzajMiejscowosci", Namespace="http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class RodzajMiejscowosci : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string NazwaField;
        
        [OptionalFieldAttribute()]
        private string OpisField;
        
        [OptionalFieldAttribute()]
        private string SymbolField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Nazwa {
            get {
                return this.NazwaField;
            }
            set {
                if ((object.ReferenceEquals(this.NazwaField, value) != true)) {
                    this.NazwaField = value;
                    this.RaisePropertyChanged("Nazwa");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Opis {
            get {
                return this.OpisField;
            }
            set {
                if ((object.ReferenceEquals(this.OpisField, value) != true)) {
                    this.OpisField = value;
                    this.RaisePropertyChanged("Opis");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Symbol {
            get {
                return this.SymbolField;
            }
            set {
                if ((object.ReferenceEquals(this.SymbolField, value) != true)) {
                    this.SymbolField = value;
                    this.RaisePropertyChanged("Symbol");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="PlikKatalog", Namespace="http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class PlikKatalog : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string nazwa_plikuField;
        
        [OptionalFieldAttribute()]
        private string opisField;
        
        [OptionalFieldAttribute()]
        private string plik_zawartoscField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string nazwa_pliku {
            get {
                return this.nazwa_plikuField;
            }
            set {
                if ((object.ReferenceEquals(this.nazwa_plikuField, value) != true)) {
                    this.nazwa_plikuField = value;
                    this.RaisePropertyChanged("nazwa_pliku");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string opis {
            get {
                return this.opisField;
            }
            set {
                if ((object.ReferenceEquals(this.opisField, value) != true)) {
                    this.opisField = value;
                    this.RaisePropertyChanged("opis");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string plik_zawartosc {
            get {
                return this.plik_zawartoscField;
            }
            set {
                if ((object.ReferenceEquals(this.plik_zawartoscField, value) != true)) {
                    this.plik_zawartoscField = value;
                    this.RaisePropertyChanged("plik_zawartosc");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="PlikZmiany", Namespace="http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class PlikZmiany : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string nazwa_plikuField;
        
        [OptionalFieldAttribute()]
        private string opisField;
        
        [OptionalFieldAttribute()]
        private string plik_zawartoscField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string nazwa_pliku {
            get {
                return this.nazwa_plikuField;
            }
            set {
                if ((object.ReferenceEquals(this.nazwa_plikuField, value) != true)) {
                    this.nazwa_plikuField = value;
                    this.RaisePropertyChanged("nazwa_pliku");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string opis {
            get {
                return this.opisField;
            }
            set {
                if ((object.ReferenceEquals(this.opisField, value) != true)) {
                    this.opisField = value;
                    this.RaisePropertyChanged("opis");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string plik_zawartosc {
            get {
                return this.plik_zawartoscField;
            }
            set {
                if ((object.ReferenceEquals(this.plik_zawartoscField, value) != true)) {
                    this.plik_zawartoscField = value;
                    this.RaisePropertyChanged("plik_zawartosc");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
