/*
 * Describes one configurable text entry of a chosen kind: autoSave, edit, label, radio choice or
 * checkbox. Each public constructor picks the kind and fills defaults, then all of them funnel
 * through the private constructors into fields that the read-only properties expose unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public class InteligentTextValue : IInteligentTextValue
    {
        /// <summary>
        /// Null for label entries, which carry no identifier.
        /// </summary>
        string _id;

        string _label;

        /// <summary>
        /// Only the autoSave constructor takes a scope; every other constructor uses GlobalOrLocal.
        /// </summary>
        ConfigEntryScope _scope;

        EInteligentTextValueType _type;

        /// <summary>
        /// Only the masking edit constructor can set this to true.
        /// </summary>
        bool _mask;

        /// <summary>
        /// Initial value as text; null for autoSave entries, and a checkbox stores bool.ToString(),
        /// so true becomes "True".
        /// </summary>
        string _val;
        /// <summary>
        /// Every constructor except the radio one supplies a fresh empty dictionary; the radio
        /// constructor stores the caller's dictionary reference as is.
        /// </summary>
        Dictionary<string, string> radio;
        /// <summary>
        /// This flag and maxLength are set only by the five-argument edit constructor; elsewhere
        /// they stay false and 0.
        /// </summary>
        bool setFocus;
        int maxLength;

        /// <summary>
        /// AutoSave entry: no initial value, and the scope says where the configuration is read
        /// from.
        /// </summary>
        public InteligentTextValue(string identifier,string label,ConfigEntryScope scope)
	        :this(EInteligentTextValueType.autoSave,scope,identifier,label,null,false,new Dictionary<string,string>())
        { }

        /// <summary>
        /// Plain edit field with an initial value, unmasked.
        /// </summary>
        public InteligentTextValue(string identifier, string label, string initialValue)
            : this(EInteligentTextValueType.edit, ConfigEntryScope.GlobalOrLocal, identifier, label, initialValue, false, new Dictionary<string, string>())
        { }

        /// <summary>
        /// Edit field that also carries a focus request and a maximum text length.
        /// </summary>
        public InteligentTextValue(string identifier, string label, string initialValue, bool setFocus, int textMaxLenght)
            : this(EInteligentTextValueType.edit, ConfigEntryScope.GlobalOrLocal, identifier, label, initialValue, false, new Dictionary<string, string>(),setFocus,textMaxLenght)
        { }


        /// <summary>
        /// Edit field whose masking is chosen by the caller.
        /// </summary>
        public InteligentTextValue(string identifier, string label, bool masking, string value)
            : this(EInteligentTextValueType.edit, ConfigEntryScope.GlobalOrLocal, identifier, label, value, masking, new Dictionary<string, string>())
        { }

        /// <summary>
        /// Read-only label: no identifier, and the value is the text shown.
        /// </summary>
        public InteligentTextValue(string label, string value)
            :this(EInteligentTextValueType.label, ConfigEntryScope.GlobalOrLocal, null,label,value,false,new Dictionary<string,string>())
        { }

        /// <summary>
        /// Radio choice with no label; value and radioValues are stored without checking that value
        /// is among the keys.
        /// </summary>
        public InteligentTextValue(string identifier, string value, Dictionary<string, string> radioValues)
            : this(EInteligentTextValueType.radioChoose, ConfigEntryScope.GlobalOrLocal, identifier, null, value, false, radioValues)
        { }

        /// <summary>
        /// Checkbox whose bool initial value is kept as its string form.
        /// </summary>
        public InteligentTextValue(string identifier, string label, bool initialValue)
            : this(EInteligentTextValueType.checkBox, ConfigEntryScope.GlobalOrLocal, identifier, label, initialValue.ToString(), false, new Dictionary<string, string>())
        { }

        /// <summary>
        /// Defaults focus to false and maximum length to 0, then delegates to the full constructor.
        /// </summary>
        InteligentTextValue(EInteligentTextValueType type, ConfigEntryScope scope, string identifier, string label, string value, bool mask, Dictionary<string, string> radioValues)
            :this(type,scope,identifier,label,value,mask,radioValues,false,0)
        { }


        /// <summary>
        /// Stores every argument unchanged, with no validation.
        /// </summary>
        InteligentTextValue(EInteligentTextValueType type, ConfigEntryScope scope, string identifier, string label, string value, bool mask, Dictionary<string, string> radioValues, bool setFocus, int textMaxLength)
        {
            _id = identifier;

            _label = label;

            _scope = scope;

            _type = type;

            _mask = mask;

            _val = value;
            radio = radioValues;
            this.setFocus = setFocus;
            maxLength = textMaxLength;
        }

        /// <summary>
        /// Identyfikator konfiguracji
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Nazwa konfiguracji
        /// </summary>
        public string Label
        {
            get
            {
                return _label;
            }
        }

        /// <summary>
        /// Miejsce pobierania konfiguracji
        /// </summary>
        public ConfigEntryScope Source
        {
            get
            {
                return _scope;
            }
        }

        /// <summary>
        /// Typ konfiguracji
        /// </summary>
        public EInteligentTextValueType Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// Czy używane maskowanie
        /// </summary>
        public bool UseMasking
        {
            get
            {
                return _mask;
            }
        }

        /// <summary>
        /// Wartość początkowa
        /// </summary>
        public string Value
        {
            get
            {
                return _val;
            }
        }
        
        public Dictionary<string,string> RadioValues
        {
            get
            {
                return radio;
            }
        }

        public bool SetFocus
        {
            get
            {
                return setFocus;
            }
        }

        public int TextMaxLength
        {
            get
            {
                return maxLength;
            }
        }
    }
}
