/*
 * Shows a multi-select dialog for the chosen list type and passes the selection and its ids in and
 * out through two ref strings.
 */
using System;

using PrilaDex.Common.Business.Interfaces.Dictionaries.Enums;


namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Services
{
    public interface IMultiSelectUIService
    {
        Nullable<bool> ShowMultiSelectDialog(ref string selectedDocumentAttributes, ref string selectedDocumentAttributesIds, MultiSelectType multiSelectType);
    }
}
