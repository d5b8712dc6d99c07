using System;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Reads and writes single values of form data by XPath.</summary>
    public interface IDataToValuesService
    {
        object GetValueByXPath(object data, string xPath, Type type);

        void SetValueByXPath(object data, string xPath, object value);

        int GetNumberOfChildren(object data, string xPath);
    }
}
