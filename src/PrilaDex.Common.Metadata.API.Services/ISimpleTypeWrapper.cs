using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A field holding one value of type T.</summary>
    public interface ISimpleTypeWrapper<T> : IMetadataDTOWrapper
    {
        T Value { get; set; }

        void SetValue(T value);

        /// <summary>The value the field had when the form data was taken.</summary>
        T GetOriginalValue();

        /// <summary>True when the value differs from the one the form data was taken with.</summary>
        bool IsChanged { get; }

        /// <summary>The text the form shows for the value (e.g. the name of a dictionary element).</summary>
        string DisplayValue { get; set; }

        /// <summary>Sets the value and runs the ValueChanged operation of the form for the field, as a user's change would.</summary>
        OperationResult SetValueWithValueChanged(T value, ExecuteOperationArgs operationArgs, Dictionary<string, object> additionalParams = null);
    }
}
