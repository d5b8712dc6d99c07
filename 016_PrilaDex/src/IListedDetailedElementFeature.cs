/*
 * Describes one feature of an element type: its identifier, texts and XML element name, its
 * searchable, sortable and filterable flags, visibility, fixed state, kind, column width and
 * alignment.
 */
using System;

namespace PrilaDex
{
    public interface IListedDetailedElementFeature
    {
        Guid Identifier { get; }
        string Text { get; }
        string FeatureName { get; }
        string XmlElementName { get; }
        bool Searchable { get; }
        bool Sortable { get; }
        bool Filterable { get; }
        bool Visible { get; }
        bool Fixed { get; }

        ListedDetailedElementFeatureType FeatureType { get; }
        int ColumnWidth { get; }

        IListedDetailedElementType GetElementType();
        TextAlignment TextAlign { get; }
    }
}
