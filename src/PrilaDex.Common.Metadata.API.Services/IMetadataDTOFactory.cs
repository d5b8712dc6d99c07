using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Creates form DTOs over the form data and turns them back into operation results.</summary>
    public interface IMetadataDTOFactory
    {
        /// <summary>
        /// A DTO over the data of the arguments. Its fields are views on the data: a field missing
        /// from the data reads as its default and its element is added when the field is written,
        /// so nothing is created ahead (addNewProperties and dontCreateNestedPropertyValues ask for
        /// exactly that). The factory keeps no session and no cached configuration: the DTO always
        /// stands over the data the arguments carry (the form's current data), which is what
        /// useDataIfPossible, lookInSession, forUpdate and doNotUseCachedConfig ask for.
        /// </summary>
        T Create<T>(ExecuteOperationArgs operationArgs, bool addNewProperties = false, bool dontCreateNestedPropertyValues = false,
            bool useDataIfPossible = false, bool lookInSession = false, bool forUpdate = false, bool doNotUseCachedConfig = false) where T : class, IComplexTypeWrapper, new();

        /// <summary>
        /// A new DTO with no data, under the given element name: its fields read as their defaults
        /// (useFactoryDefault); with no arguments there is no data to use (useDataIfPossible).
        /// </summary>
        T Create<T>(string elementName, bool addNewProperties = false, bool useDataIfPossible = false, bool useFactoryDefault = false) where T : class, IComplexTypeWrapper, new();

        T CreateFromData<T>(object data, bool addNewProperties = false) where T : class, IComplexTypeWrapper, new();

        T Empty<T>() where T : class, IComplexTypeWrapper;

        IComplexTypeWrapper Empty(string elementName, Type type = null);

        T Clone<T>(IComplexTypeWrapper source) where T : class, IComplexTypeWrapper, new();

        OperationResult GetResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs);

        OperationResult GetResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs, Dictionary<string, object> resultValues);

        UIOperationResult GetResult(IComplexTypeWrapper dto, ExecuteUIOperationArgs operationArgs);

        OperationResult GetFullDataResult(IComplexTypeWrapper dto, ExecuteOperationArgs operationArgs, Dictionary<string, object> resultParams = null);
    }
}
