using System;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Documents.Services
{
    /// <summary>
    /// Builds the resources the documents system installs (classification dimensions); the caller saves them.
    /// </summary>
    public static class ResourcesInstaller
    {
        /// <summary>
        /// A classification dimension with this identity, symbol, name, element kind (Guid.Empty: a plain value) and value type.
        /// </summary>
        public static IClasificationDimension CreateDimension(Guid uniqueId, string symbol, string name, Guid elementKindUniqueId, Type clrType,
            object defaultValue = null)
        {
            return new CDimension(uniqueId, symbol, name, clrType, elementKindUniqueId, defaultValue);
        }
    }
}
