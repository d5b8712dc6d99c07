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
        /// <summary>Shows the messages; changeFocus is called for the field a message is chosen for, finished with the closing button.</summary>
        void Show(IEnumerable<DataFieldMessage> messages, Action<XPath> changeFocus, Action<MessageResult> finished, bool modal, string title, MessagesSortOrder sortOrder = MessagesSortOrder.None);
    }
}
