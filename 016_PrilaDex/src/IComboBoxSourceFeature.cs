/*
 * Supplies combo box entries as a string dictionary, keyed by title unless another
 * ComboBoxElementKey is passed.
 */
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public interface IComboBoxSourceFeature
    {
        IResult GetElements(bool isFixed, out Dictionary<string, string> elements, ComboBoxElementKey comboBoxElementKey = ComboBoxElementKey.Title);
        bool ShowDifferent { get; }
    }
}
