using System;
using Symfonia.Common.Defs;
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

        /// <summary>
        /// Saves the dictionary (its guid, symbol, name, owning module) unless one with the guid is saved already.
        /// </summary>
        public static IResult InstallDictionary(Guid uniqueId, string symbol, string name, string moduleCode, bool canEditFromUI)
        {
            CResult result = new CResult("ResourcesInstaller.InstallDictionary");
            if (result.Check(FDicts.DictionaryExists(uniqueId, out bool exists)).Error || exists)
                return result;
            result.Check(FDicts.SaveDict(new CDict(uniqueId, symbol, name, moduleCode) { EditableInUI = canEditFromUI }));
            return result;
        }

        /// <summary>
        /// Saves the element (its guid, symbol, name, description) in the dictionary unless one with the guid is saved already.
        /// </summary>
        public static IResult InstallDictionaryElement(Guid uniqueId, string symbol, string name, string description, Guid dictionaryUniqueId)
        {
            CResult result = new CResult("ResourcesInstaller.InstallDictionaryElement");
            if (result.Check(FElements.GetElementByGuid(uniqueId, out IElement element)).Error || element != null)
                return result;
            result.Check(FElements.SaveElement(new CElement
            {
                Id = new CIdentifier(uniqueId),
                Shortcut = symbol,
                Title = name,
                Description = description,
                ElementKind = new CIdentifier(dictionaryUniqueId)
            }));
            return result;
        }
    }
}
