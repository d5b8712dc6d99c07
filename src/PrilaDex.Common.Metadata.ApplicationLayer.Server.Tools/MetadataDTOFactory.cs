/*
 * Builds DTOs over form data and turns them back into operation results. Every creation path ends
 * in Bind, which sets this factory on the DTO, gives a ComplexTypeWrapper the service factory and
 * gives a TypeWrapper a new DataAndUIMetadataWrapper over the document, bound to the engine. Empty
 * with only an element name finds the DTO class by reflection and caches it per name in a static
 * map that all factories share. GetResult reads the data and messages back from the DTO's wrapper,
 * and the UI overload writes the wrapper's UI state onto the request's UI metadata.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// Creates form DTOs over form data and turns them back into operation results. Each DTO it
    /// creates gets its own DataAndUIMetadataWrapper holding the data, bound to the engine.
    /// </summary>
    public class MetadataDTOFactory : IMetadataDTOFactory
    {
        /// <summary>
        /// GetOrAdd also stores a null lookup result, so a name with no matching class is not
        /// searched again, and a class loaded after the first lookup of that name is not found.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Type> dtoTypes = new ConcurrentDictionary<string, Type>();
        /// <summary>
        /// The Value is first read in Bind, so the engine is created only when a DTO is bound. With
        /// no Lazy, DTOs get no engine, and SetValueWithValueChanged then returns an empty result.
        /// </summary>
        private readonly Lazy<IMainDataOperationsService> dataOperationsService;
        private readonly IServiceFactory serviceFactory;

        public MetadataDTOFactory(Lazy<IMainDataOperationsService> dataOperationsService, IServiceFactory serviceFactory = null)
        {
            this.dataOperationsService = dataOperationsService;
            // May be null; DTOs then have no ServiceFactory, so their dictionary element lookups
            // return null.
            this.serviceFactory = serviceFactory;
        }

        public T Create<T>(ExecuteOperationArgs operationArgs, bool addNewProperties = false, bool dontCreateNestedPropertyValues = false,
            bool useDataIfPossible = false, bool lookInSession = false, bool forUpdate = false, bool doNotUseCachedConfig = false) where T : class, IComplexTypeWrapper, new()
        {
            // Only the args' Data and addNewProperties are passed on. Null args behave like null
            // data: a DTO over a new document holding only its default root element.
            return CreateFromData<T>(operationArgs?.Data, addNewProperties);
        }

        public T Create<T>(string elementName, bool addNewProperties = false, bool useDataIfPossible = false, bool useFactoryDefault = false) where T : class, IComplexTypeWrapper, new()
        {
            var dto = new T();
            if (!string.IsNullOrEmpty(elementName))
                dto.ElementName = elementName;
            // The new document holds only the root element, named elementName or, when that is
            // empty, the DTO's default name.
            return Bind(dto, new XDocument(new XElement(dto.ElementName)));
        }

        /// <summary>A DTO over the data (an XML document, element or text); its element name is the data's root name.</summary>
        public T CreateFromData<T>(object data, bool addNewProperties = false) where T : class, IComplexTypeWrapper, new()
        {
            var dto = new T();
            // For example, the text "<Order><Id>5</Id></Order>" renames the DTO to Order, whatever
            // its class default is. A document without a root is bound as it is.
            var document = data.GetXDocument();
            if (document?.Root != null)
                dto.ElementName = document.Root.Name.LocalName;
            return Bind(dto, document ?? new XDocument(new XElement(dto.ElementName)));
        }

        public T Empty<T>() where T : class, IComplexTypeWrapper
        {
            return (T)Empty(null, typeof(T));
        }

        /// <summary>An empty DTO of the given type, or, with no type, of the DTO class named like the element.</summary>
        public IComplexTypeWrapper Empty(string elementName, Type type = null)
        {
            // A given type wins over the name lookup. A name that matches no class returns null
            // instead of throwing.
            type = type ?? FindDtoType(elementName);
            if (type == null)
                return null;
            var dto = (IComplexTypeWrapper)Activator.CreateInstance(type);
            if (!string.IsNullOrEmpty(elementName))
                dto.ElementName = elementName;
            return Bind(dto, new XDocument(new XElement(dto.ElementName)));
        }

        /// <summary>A DTO over a copy of the source's data.</summary>
        public T Clone<T>(IComplexTypeWrapper source) where T : class, IComplexTypeWrapper, new()
        {
            if (source == null)
                return null;
            // Only a TypeWrapper exposes its element. new XElement(element) is a deep copy, so
            // edits on the clone do not reach the source. A source without an element gives a bare
            // root of the same name.
            var element = (source as TypeWrapper)?.GetElement(false);
            var dto = new T { ElementName = source.ElementName };
            return Bind(dto, new XDocument(element != null ? new XElement(element) : new XElement(source.ElementName)));
        }

        public OperationResult GetResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs)
        {
            return GetResult(dto, operationArgs, (Dictionary<string, object>)null);
        }

        /// <summary>The DTO's form data as the result, with the messages raised on its fields.</summary>
        public OperationResult GetResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs, Dictionary<string, object> resultValues)
        {
            var service = dto?.MetadataService;
            var result = new OperationResult(operationArgs, service?.GetXmlData(), resultValues);
            if (service != null)
                result.Messages.AddRange(service.Messages);
            return result;
        }

        /// <summary>The UI metadata of the request with the UI state set on the DTO's fields.</summary>
        public UIOperationResult GetResult(IComplexTypeWrapper dto, ExecuteUIOperationArgs operationArgs)
        {
            // The request's text is parsed here, so malformed XML throws an XmlException before
            // any state is applied.
            var uiMetadata = string.IsNullOrEmpty(operationArgs.UIMetadata) ? new XDocument(new XElement("UIMetadata")) : XDocument.Parse(operationArgs.UIMetadata);
            // ApplyTo adds a Field node for each field that has no bound node, so the returned
            // text can hold nodes the request did not have.
            dto?.MetadataService.ApplyTo(uiMetadata);
            var result = new UIOperationResult(operationArgs, uiMetadata.ToString());
            if (dto != null)
                result.Messages.AddRange(dto.MetadataService.Messages);
            return result;
        }

        /// <summary>As GetResult, with a copy of the data, so later changes of the DTO do not reach the result.</summary>
        public OperationResult GetFullDataResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs, Dictionary<string, object> resultParams = null)
        {
            var result = GetResult(dto, operationArgs, resultParams);
            // Only an XDocument is copied; any other ResultData is left as it is.
            if (result.ResultData is XDocument document)
                result.ResultData = new XDocument(document);
            return result;
        }

        private T Bind<T>(T dto, XDocument data) where T : IComplexTypeWrapper
        {
            dto.MetadataDTOFactory = this;
            if (dto is ComplexTypeWrapper complex)
                complex.ServiceFactory = serviceFactory;
            if (dto is TypeWrapper wrapper)
            {
                // Each Bind creates its own wrapper, so DTOs never share data, messages or UI
                // state. The wrapper copies the data into OriginalXmlData at this point, and field
                // change checks compare against that copy.
                wrapper.MetadataService = new DataAndUIMetadataWrapper(data)
                {
                    DataOperationsService = dataOperationsService?.Value
                };
            }
            return dto;
        }

        private static Type FindDtoType(string elementName)
        {
            if (string.IsNullOrEmpty(elementName))
                return null;
            // Takes the first non-abstract ComplexTypeWrapper with a parameterless constructor
            // whose default element name equals the name. When two classes match, the assembly and
            // type enumeration order decides.
            return dtoTypes.GetOrAdd(elementName, name => AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(LoadableTypes)
                .FirstOrDefault(t => typeof(ComplexTypeWrapper).IsAssignableFrom(t) && !t.IsAbstract
                    && t.GetConstructor(Type.EmptyTypes) != null && ComplexTypeWrapper.DefaultElementName(t) == name));
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Keeps the types that did load, so one partly broken assembly does not fail the
                // whole lookup.
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
