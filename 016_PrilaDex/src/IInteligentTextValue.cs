/*
 * Describes one field passed to IMessengerPlugin.GetFormValues: its display kind, label and id,
 * the source scope of its value, masking, radio choices, focus and maximum text length.
 */
using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public interface IInteligentTextValue
    {
        EInteligentTextValueType Type { get; }
        string Label { get; }
        bool UseMasking { get; }
        string Id { get; }
        ConfigEntryScope Source { get; }
        string Value { get; }
        Dictionary<string, string> RadioValues { get; }
        bool SetFocus { get; }
        int TextMaxLength { get; }
    }
}
