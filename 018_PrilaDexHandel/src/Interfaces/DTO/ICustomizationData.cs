using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>
    /// Describes one customizable area: which types and assemblies it exposes and how the class and
    /// method frame around user code is built. GetCode and GetAssemblies fill that frame using the
    /// given customization definitions.
    /// </summary>
    public interface ICustomizationData
    {
        /// <summary>
        /// Typ modyfikowanego obszaru
        /// </summary>
        CustomizationType CustomizationType { get; }
        /// <summary>
        /// Nazwa
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Typy
        /// </summary>
        List<Type> Types { get; }
        /// <summary>
        /// Data XPath
        /// </summary>
        string DataXPath { get; }
        /// <summary>
        /// Zestawy
        /// </summary>
        List<Assembly> DefaultAssemblies { get; }
        /// <summary>
        /// Domyślne usingi
        /// </summary>
        string DefaultUsings { get; }
        /// <summary>
        /// Namespace
        /// </summary>
        string Namespace { get; }
        /// <summary>
        /// Nazwa klasy
        /// </summary>
        string ClassName { get; }
        /// <summary>
        /// Sygnatura
        /// </summary>
        string ClassSignature { get; }
        /// <summary>
        /// Nazwa metody
        /// </summary>
        string MethodName { get; }
        /// <summary>
        /// Sygnatura
        /// </summary>
        string MethodSignature { get; }
        /// <summary>
        /// Domyślny kod
        /// </summary>
        string DefaultCode { get; }
        /// <summary>
        /// Dodatkowy domyślny kod
        /// </summary>
        string DefaultAdditionalCode { get; }

        /// <summary>
        /// Pobiera docelowy kod.
        /// </summary>
        /// <param name="withfunction">Czy z pełną funkcją</param>
        /// <returns>Docelowy kod.</returns>
        string GetIntellisenseCode(bool withfunction);

        /// <summary>
        /// Pobiera zestawy.
        /// </summary>
        /// <param name="defs">Definicje customizacji</param>
        /// <returns>Lista zestawów.</returns>
        List<string> GetAssemblies(List<CustomizationDefinition> defs);

        /// <summary>
        /// Pobiera ostateczny kod.
        /// </summary>
        /// <param name="defs">Definicje customizacji</param>
        /// <returns>W pełni wypełniony kod</returns>
        string GetCode(List<CustomizationDefinition> defs);

        /// <summary>
        /// Returns the full class name for the given index. The index refers to the customization
        /// definition being built.
        /// </summary>
        string GetFullClassName(int index);
    }
}
