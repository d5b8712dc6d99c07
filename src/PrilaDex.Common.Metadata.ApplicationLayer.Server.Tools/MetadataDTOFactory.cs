using System;
using System.Collections.Generic;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// Creates form DTOs over the XML data of an operation and writes them back into results. The data
    /// of a form is one XML document whose root element is the form's DTO.
    /// </summary>
    public class MetadataDTOFactory : IMetadataDTOFactory
    {
        public T Create<T>(ExecuteOperationArgs operationArgs, bool addNewProperties = false) where T : class, IComplexTypeWrapper, new()
        {
            return CreateFromData<T>(operationArgs?.Data, addNewProperties);
        }

        public T Create<T>(string elementName, bool addNewProperties = false) where T : class, IComplexTypeWrapper, new()
        {
            var dto = Init(new T(), addNewProperties);
            if (!string.IsNullOrEmpty(elementName))
                dto.ElementName = elementName;
            dto.ReadXml(new XElement(dto.ElementName));
            return dto;
        }

        public T CreateFromData<T>(object data, bool addNewProperties = false) where T : class, IComplexTypeWrapper, new()
        {
            var dto = Init(new T(), addNewProperties);
            var root = data.GetXDocument()?.Root;
            if (root != null)
                dto.ElementName = root.Name.LocalName;
            dto.ReadXml(root);
            return dto;
        }

        public T Empty<T>() where T : class, IComplexTypeWrapper, new()
        {
            return Create<T>((string)null, true);
        }

        public IComplexTypeWrapper Empty(string elementName, Type type)
        {
            var dto = (IComplexTypeWrapper)Activator.CreateInstance(type);
            Init(dto, true);
            if (!string.IsNullOrEmpty(elementName))
                dto.ElementName = elementName;
            dto.ReadXml(new XElement(dto.ElementName));
            return dto;
        }

        public T Clone<T>(T source) where T : class, IComplexTypeWrapper, new()
        {
            if (source == null)
                return null;
            var clone = Init(new T(), (source as MetadataDTOWrapper)?.AddNewProperties ?? false);
            clone.ElementName = source.ElementName;
            clone.ReadXml(source.WriteXml(true));
            return clone;
        }

        public OperationResult GetResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs)
        {
            return GetResult(dto, operationArgs, (Dictionary<string, object>)null);
        }

        public OperationResult GetResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs, Dictionary<string, object> resultParams)
        {
            return new OperationResult(operationArgs, dto?.Xml, resultParams);
        }

        public UIOperationResult GetResult(IComplexTypeWrapper dto, ExecuteUIOperationArgs operationArgs)
        {
            var uiMetadata = operationArgs.UIMetadata != null ? XDocument.Parse(operationArgs.UIMetadata) : new XDocument(new XElement("UIMetadata"));
            if (dto != null)
                ApplyUIFlags(dto, uiMetadata);
            return new UIOperationResult(operationArgs, uiMetadata.ToString());
        }

        public OperationResult GetFullDataResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs, Dictionary<string, object> resultParams = null)
        {
            var data = dto == null ? null : new XDocument(dto.WriteXml(true));
            return new OperationResult(operationArgs, data, resultParams);
        }

        private T Init<T>(T dto, bool addNewProperties) where T : IComplexTypeWrapper
        {
            dto.MetadataDTOFactory = this;
            if (dto is MetadataDTOWrapper wrapper)
                wrapper.AddNewProperties = addNewProperties;
            return dto;
        }

        /// <summary>
        /// Writes the visibility and read-only state of every field read so far onto the UI metadata
        /// nodes bound to it (attribute DataXPath), adding a Field node where there is none.
        /// </summary>
        private static void ApplyUIFlags(IComplexTypeWrapper dto, XDocument uiMetadata)
        {
            var written = dto.WriteXml(false);
            if (written == null)
                return;
            foreach (var element in written.DescendantsAndSelf())
            {
                var visible = element.Attribute("IsVisible");
                var readOnly = element.Attribute("IsReadOnly");
                if (visible == null && readOnly == null)
                    continue;
                var path = element.GetXPath();
                XElement node = null;
                foreach (var candidate in uiMetadata.Root.Descendants())
                    if ((string)candidate.Attribute("DataXPath") == path)
                        node = candidate;
                if (node == null)
                {
                    node = new XElement("Field", new XAttribute("DataXPath", path));
                    uiMetadata.Root.Add(node);
                }
                node.SetAttributeValue("IsVisible", visible != null ? visible.Value : "true");
                node.SetAttributeValue("IsReadOnly", readOnly != null ? readOnly.Value : "false");
            }
        }
    }
}
