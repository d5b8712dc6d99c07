using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// Shows the messages in the Shell's validation results box (IShowMessage, built when the first box is
    /// shown): the errors (validation errors and worse) and the other messages as warnings, by field path or
    /// newest first when asked, under the document's title; without infoOnly the box offers Cancel beside OK.
    /// The box does not point at fields, so changeFocus is not called.
    /// </summary>
    public class ValidationInfoUIService : IValidationInfoUIService
    {
        private readonly Lazy<IShowMessage> showMessage;

        public ValidationInfoUIService(Lazy<IShowMessage> showMessage)
        {
            this.showMessage = showMessage;
        }

        public bool? Show(IEnumerable<DataFieldMessage> messages, Action<XPath> changeFocus = null, Action<MessageResult> finished = null, bool infoOnly = true, string documentTitle = null, MessagesSortOrder sortOrder = MessagesSortOrder.None)
        {
            var list = (messages ?? Enumerable.Empty<DataFieldMessage>()).ToList();
            if (sortOrder == MessagesSortOrder.XPath)
                list = list.OrderBy(m => m.XPath).ToList();
            else if (sortOrder == MessagesSortOrder.ByDateDescending)
                list.Reverse();

            var validationResult = new ValidationResult();
            foreach (var message in list)
                (IsError(message.Severity) ? validationResult.Errors : validationResult.Warnings).Add(message.Message);
            var messageType = validationResult.HasErrors ? MessageType.Error
                : list.Any(m => m.Severity == MessageSeverity.Warning) ? MessageType.Warning : MessageType.Information;

            var result = showMessage.Value.ShowValidationResultInfo(null, validationResult, documentTitle, "OK", infoOnly ? "" : "Anuluj", messageType);
            finished?.Invoke(result);
            return result == MessageResult.OK;
        }

        private static bool IsError(MessageSeverity severity)
        {
            return severity >= MessageSeverity.ValidationError && severity <= MessageSeverity.Critical;
        }
    }
}
