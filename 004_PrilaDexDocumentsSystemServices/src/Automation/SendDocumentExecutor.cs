/*
 * Queues and runs document sending as an automation task. RegisterTask wraps the document id, the
 * chosen sender and any extra attachments in a SenderSendDocumentData and registers it under
 * SendDocumentType with this executor. When the task runs, _DoJob checks the data, calls the
 * sender's Send, and turns an error result into an exception carrying the short error text.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using Symfonia.Common.Licencing;

using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;

namespace PrilaDex.DocumentsSystem.Services.Automation
{
    public class SendDocumentExecutor : Executor<ISenderSendingDocumentData>
    {
        #region static

        public static readonly System.Guid globalID = new Guid(0xd041ce63, 0x0dfc, 0x41d3, 0x81, 0x85, 0x92, 0xb5, 0x79, 0x34, 0x7d, 0x28);

        public static IResult RegisterTask(IIdentifier id, ISender sender, IEnumerable<IAttachment> additionalAttachmentsToSend)
        {
            CResult result = new CResult("SendDocumentExecutor.RegisterTask");
            try
            {
                SenderSendDocumentData arg = new SenderSendDocumentData(sender, id, additionalAttachmentsToSend);
                // A failed registration returns early with its errors, and exceptions are also
                // kept in the result instead of being thrown.
                if (result.Check(AutomationService.RegisterTask<ISenderSendingDocumentData>(SendDocumentType.globalID, SendDocumentExecutor.globalID, arg)).Error) return result;
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        #endregion

        public SendDocumentExecutor()
            : base()
        {
            // Sets ParalelTaskExecuting to false on the base Executor for tasks of this executor.
            ParalelTaskExecuting = false;
        }

        public override Guid ID { get { return globalID; } }

        protected override string _StartInfo { get { return AutomationDocumentResource.StartSendDocExe; } }
        protected override string _EndInfo { get { return AutomationDocumentResource.EndDocExe; } }
        protected override ISenderSendingDocumentData _DoJob(ISenderSendingDocumentData data)
        {
            // Null data and a null sender are rejected before Send, each with its own message.
            if (data == null) throw new Exception("Niepoprawne dane.");
            if (data.Sender == null) throw new Exception("Nie wybrano sposobu wysyłki");
            // Send's result is wrapped in a new CResult before its Error flag is read.
            IResult result = new CResult(data.Sender.Send(data));
            if (result.Error)
            {
                throw new Exception(result.ToStringShort());
            }
            return data;
        }

        private void Sender_SendingProgressChanged(int value)
        {
        }
    }

    /// <summary>
    /// Task type under which RegisterTask files send jobs; its display name comes from resources.
    /// </summary>
    public class SendDocumentType : IType
    {
        public SendDocumentType()
        {
            Name = AutomationDocumentResource.SendDocNameType;
        }

        #region Implementacja interfejsu PrilaDex.Automation.IType
        public static readonly Guid globalID = new Guid(0x776af6b1u, 0x2fa8, 0x481a, 0xaa, 0xee, 0x79, 0x16, 0x9a, 0x79, 0xf1, 0xd7);
        public Guid ID { get { return globalID; } }
        public string Name { get; private set; }
        public PrilaDex.ApplicationFuncionality? Functionality
        {
            get { return ApplicationFuncionality.None; }
        }
        #endregion
    }
}
