/*
 * Adapts IAttachmentsConfigUIService to the IAttachmentsConfigUIServiceCMN interface.
 * AttachmentsConfigShow opens the attachments configuration window and discards the dialog result
 * that it returns.
 */
using Symfonia.Common.Defs.Interfaces;
using PrilaDex.Administration.Interfaces.Services;

namespace PrilaDex.Administration.ViewLayer.Services
{
    public class AttachmentsConfigUIServiceCMN : IAttachmentsConfigUIServiceCMN
    {
        private IAttachmentsConfigUIService attachmentsConfigUIService;

        public AttachmentsConfigUIServiceCMN(IAttachmentsConfigUIService attachmentsConfigUIService)
        {
            this.attachmentsConfigUIService = attachmentsConfigUIService;
        }

        public void AttachmentsConfigShow()
        {
            attachmentsConfigUIService.OpenConfigWindow();
        }
    }
}
