/*
 * Reads and writes one field's value as the text of its element, through the
 * DataAndUIMetadataWrapper in MetadataService, with XmlConverter converting between text and T.
 * The getter never creates the element; the setter does, and marks the form changed only when the
 * stored text really changes. GetOriginalValue and IsChanged look up the element at the same XPath
 * in OriginalXmlData.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>A field with one value, kept as the text of its element in the form data.</summary>
    public class SimpleTypeWrapper<T> : TypeWrapper, ISimpleTypeWrapper<T>
    {
        public const string EventParamsName = OperationConstants.Params.EventParams;

        public SimpleTypeWrapper()
        {
        }

        public T Value
        {
            get
            {
                var element = GetElement(false);
                // A missing element gives default(T), for example 0 for int and null for string.
                return element == null ? default(T) : (T)XmlConverter.ToType(element.Value, typeof(T));
            }
            set
            {
                var element = GetElement(true);
                var text = XmlConverter.Format(value) ?? string.Empty;
                // Writing 5 onto "<Qty>5</Qty>" changes nothing and does not mark the form. An
                // element with child elements is always rewritten, which replaces its children
                // with the text.
                if (element.Value != text || element.HasElements)
                {
                    element.Value = text;
                    MetadataService.MarkChanged();
                }
            }
        }

        public void SetValue(T value)
        {
            Value = value;
        }

        protected override object GetValueObject()
        {
            return Value;
        }

        public T GetOriginalValue()
        {
            var element = OriginalElement();
            return element == null ? default(T) : (T)XmlConverter.ToType(element.Value, typeof(T));
        }

        public bool IsChanged
        {
            // A missing element counts as empty text, so a field that is empty in one document and
            // absent in the other is unchanged.
            get { return (GetElement(false)?.Value ?? string.Empty) != (OriginalElement()?.Value ?? string.Empty); }
        }

        public string DisplayValue
        {
            // The stored DisplayValue attribute wins; without it, the formatted Value is shown.
            get { return (string)GetElement(false)?.Attribute(DisplayValueName) ?? XmlConverter.Format(Value); }
            set { GetElement(true).SetAttributeValue(DisplayValueName, value); }
        }

        private const string DisplayValueName = "DisplayValue";

        private XElement OriginalElement()
        {
            var original = MetadataService.OriginalXmlData;
            return original?.Root == null ? null : original.XPathSelectElement(XPath);
        }

        /// <summary>
        /// Sets the value, then runs ValueChanged for the form's data path with the change as the
        /// event parameters (and the additional parameters), and takes the data the operation gives back.
        /// </summary>
        public OperationResult SetValueWithValueChanged(T value, ExecuteOperationArgs operationArgs, Dictionary<string, object> additionalParams = null)
        {
            // The old value is read before writing, so the event carries both values.
            var oldValue = Value;
            Value = value;
            var service = MetadataService;
            // Without an engine the value is still written, and an empty result is returned.
            if (service.DataOperationsService == null)
                return new OperationResult(operationArgs);

            var args = operationArgs.Clone();
            args.OperationName = Operations.ValueChanged;
            // The data sent already holds the new value.
            args.Data = service.GetXmlData();
            args.AddParam(EventParamsName, new ExecuteEventOperationParams
            {
                FieldName = ElementName,
                FieldPath = XPath,
                OldValue = oldValue,
                NewValue = value
            });
            if (additionalParams != null)
                foreach (var param in additionalParams)
                    args.AddParam(param.Key, param.Value);

            var result = service.DataOperationsService.ExecuteOperation(args);
            // Only an error-free result replaces the data. SetXmlData also resets OriginalXmlData
            // and IsChanged, so the returned data becomes the new baseline. On errors the written
            // value stays in place.
            if (result != null && !result.HasErrors)
                service.SetXmlData(result.ResultData);
            return result;
        }

        public override string ToString()
        {
            return XmlConverter.Format(Value);
        }
    }
}
