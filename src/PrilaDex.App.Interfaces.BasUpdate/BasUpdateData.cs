using System;
using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// The named values that a data change notification carries besides its record (the catalog
    /// root, the document type ...); receivers read them as the fields of BasUpdateInfoEx.
    /// </summary>
    public class BasUpdateData : Dictionary<string, string>
    {
        public BasUpdateData() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
