using System;
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Shows validation messages in a window (provided by the shell).</summary>
    public interface IValidationInfoUIService
    {
        /// <summary>
        /// Shows the messages; changeFocus is called for the field a message is chosen for, finished with the closing button.
        /// Unless infoOnly, the user decides whether to go on: true when the window is closed with OK.
        /// </summary>
        bool? Show(IEnumerable<DataFieldMessage> messages, Action<XPath> changeFocus = null, Action<MessageResult> finished = null, bool infoOnly = true, string documentTitle = null, MessagesSortOrder sortOrder = MessagesSortOrder.None);
    }
}
