/*
 * A feature value together with its display text and its runtime type.
 */
using System;

namespace PrilaDex
{
    public interface IDisplayFeatureValue
    {
        string Text { get; }
        Type Type { get; }
        object Value { get; }
    }
}
