using System;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Reads and writes single values of form data by XPath.</summary>
    public interface IDataToValuesService
    {
        /// <summary>The value at the path as the given type (as text when no type is given), or null.</summary>
        object GetValueByXPath(object data, string xPath, Type type = null);

        /// <summary>Writes the value at the path; false when it could not be written.</summary>
        bool SetValueByXPath(object data, string xPath, object value);

        int GetNumberOfChildren(object data, string xPath);
    }
}
