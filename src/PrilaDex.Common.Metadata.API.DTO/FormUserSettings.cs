using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// The user settings of a metadata form (remembered field values), by setting key; handed to the form's
    /// data operations before they are applied, so that an operation can change what is applied.
    /// </summary>
    public class FormUserSettings
    {
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        /// <summary>Sets the value kept under the key (adding the key when it is not there).</summary>
        public void UpdateProperty(string key, object value)
        {
            Properties[key] = value;
        }
    }
}
