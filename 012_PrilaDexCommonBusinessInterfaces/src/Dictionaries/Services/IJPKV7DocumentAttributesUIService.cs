/*
 * Shows a multi-select dialog for JPKV7 document attributes. The selection passes in and out
 * through a ref string, and the nullable bool result carries the outcome.
 */
using System;

using PrilaDex.Common.Business.Interfaces.Dictionaries.Enums;


namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Services
{
    public interface IJPKV7DocumentAttributesUIService
    {
        Nullable<bool> ShowMultiSelectDialog(ref string selectedDocumentAttributes, string title = "", string information = "", bool groupSelection = false);

        /// <summary>
        /// This overload also restricts the choice by attribute type.
        /// </summary>
        Nullable<bool> ShowMultiSelectDialog(ref string selectedDocumentAttributes, JPKV7DocumentsAttributeType jpkV7DocumentsAttributeType, string title = "", string information = "", bool groupSelection = false);
    }
}
