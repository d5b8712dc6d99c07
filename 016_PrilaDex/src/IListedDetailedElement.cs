/*
 * A listed element: an identifier, a type, feature values read by feature id, and an optional
 * custom font.
 */
using System;
using System.Drawing;

namespace PrilaDex
{
    public interface IListedDetailedElement
    {
        Guid Identifier { get; }
        IListedDetailedElementType Type { get; }

        string GetFeatureValue(Guid featureId);
        Font CustomFont { get; }
    }
}
