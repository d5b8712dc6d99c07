using System;
using System.Collections.Generic;
using System.Drawing;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    /// <summary>
    /// Describes a list type: its features, actions and how elements are fetched.
    /// </summary>
    public interface IListedDetailedElementType
    {
        Guid Identifier { get; }
        string Name { get; }
        string HelpKeyWordForList { get; }
        string HelpKeyWordForFilter { get; }
        string HelpKeyWordForChooseElement { get; }
        string HelpKeyWordForChooseElements { get; }

        Guid Parent { get; }
        string XmlElementName { get; }
        List<IListedDetailedElementTypeAction> ListActions { get; }
        List<IListedDetailedElementAction> ElementActions { get; }
        List<IListedDetailedElementFeature> Features { get; }
        Image ListImage { get; }

        bool InheritFromParent { get; }

        /// <summary>
        /// Elements are returned through the out list, and success is reported in IResult.
        /// </summary>
        IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters);
        IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids);
        IListedDetailedSorter DefaultSorter { get; }
        EnableState Enable { get; }

        /// <summary>
        /// Wartość określająca czy pobieranie elementów jest w wersji częściowej (pobierane są tylko widoczne cechy)
        /// </summary>
        bool PartialReadEnabled { get; }

        /// <summary>
        /// Pobiera część rekordów (tylko widoczne cechy) pasujących do filtrów.
        /// </summary>
        /// <param name="elements">Pobrana lista elementów dla typu listy</param>
        /// <param name="visibleFeatures">Widoczne cechy</param>
        /// <param name="filters">Filtry cech</param>
        /// <returns>Rezultat operacji</returns>
        IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters);

        /// <summary>
        /// Zwraca ilość pobranych elementów dla listy
        /// </summary>
        /// <param name="elementsCount">Ilość pobranych elementów dla listy</param>
        /// <param name="filters">Filtry cech</param>
        /// <returns>Rezultat operacji</returns>
        IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters);
    }
}
