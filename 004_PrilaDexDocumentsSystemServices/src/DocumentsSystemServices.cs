/*
 * Holds the sending, signing-error and contractor-list pieces of the documents system. A
 * per-thread subject search kind is kept in a static dictionary, and SubjectSearchKindScope sets
 * it and restores the earlier value on Dispose. Senders follow one path: the caller sets the
 * document type with SetDocumentTypeByDocument, then Send calls the concrete _Send, which picks a
 * permission and recipient and calls an AdvancedSend. AdvancedSend opens a permission scope and
 * hands the data, a channel worker (email, file or business portal) and the flags to
 * FDocumentsSending.PerformSendDocument. The contractor actions check user rights and the
 * anonymization feature, then pass the selected contractors to ContractorWizardService.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;
using PrilaDex.DocumentsRepository.BO;
using PrilaDex.Puchatek.Core;
using PrilaDex.Tools;
using PrilaDex.Tools.DateTimeProvider;
using Symfonia.Common.Defs;
using Symfonia.Common.PrismLayer;
using PrilaDex.Documents;
using PrilaDex.Puchatek.AppClient;
using Symfonia.Common.Users;
using Symfonia.Common.Subjects;
using Symfonia.Common.Subjects.Contractors;
using System.Security.Cryptography.Xml;
using Symfonia.Common.Clasifications;
using PrilaDex.SMFSecureTools;
using PrilaDex.Resources;
using PrilaDex.Common;
using PrilaDex.DocumentsSystem.Services.Resources;
using Symfonia.Common.Application;
using Newtonsoft.Json;
using PrilaDex.DocumentsSystem.BO;
using System.Net.Http;
using Symfonia.PL.Common.eArchive.Authorization;

namespace PrilaDex.DocumentsSystem.Services
{
    internal static class SubjectSearchKindManager
    {
        /// <summary>
        /// Stores the kind under the current managed thread id, replacing any earlier value, so
        /// each thread sees only its own setting. The lock is needed because the dictionary is
        /// static and shared by every thread.
        /// </summary>
        internal static void SetSubjectSearchKind(SubjectSearchKind searchKind)
        {
            if (Thread.CurrentThread != null)
            {
                lock (_data)
                {
                    if (_data.ContainsKey(Thread.CurrentThread.ManagedThreadId))
                        _data.Remove(Thread.CurrentThread.ManagedThreadId);
                    _data.Add(Thread.CurrentThread.ManagedThreadId, searchKind);
                }
            }
        }

        internal static SubjectSearchKind GetSubjectSearchKind()
        {
            // Foreign is returned when nothing was set for the current thread, for example on a
            // thread that never entered a scope.
            SubjectSearchKind searchKind = SubjectSearchKind.Foreign;
            if (Thread.CurrentThread != null)
            {
                // The lookup takes the same lock as the writer, so it never reads the dictionary
                // while another thread is changing it.
                lock (_data)
                {
                    if (_data.ContainsKey(Thread.CurrentThread.ManagedThreadId))
                        searchKind = _data[Thread.CurrentThread.ManagedThreadId];
                }
            }
            return searchKind;
        }

        /// <summary>
        /// Keyed by ManagedThreadId. Entries are overwritten but never removed, so after a scope
        /// ends the thread keeps an entry holding the restored value.
        /// </summary>
        private static Dictionary<int, SubjectSearchKind> _data = new Dictionary<int, SubjectSearchKind>();
    }

    /// <summary>
    /// Temporarily switches the current thread's search kind. The base constructor runs first and
    /// stores the previous kind, read back through Param1; the body then sets the new one. Nested
    /// scopes unwind in order: with the thread at Foreign, an outer scope of kind A and an inner
    /// scope of kind B, disposing the inner scope returns the thread to A and disposing the outer
    /// scope returns it to Foreign.
    /// </summary>
    public sealed class SubjectSearchKindScope : OneElementContainer<SubjectSearchKind>, IDisposable
    {
        public SubjectSearchKindScope(SubjectSearchKind searchKind)
            : base(SubjectSearchKindManager.GetSubjectSearchKind())
        {
            SubjectSearchKindManager.SetSubjectSearchKind(searchKind);
        }

        /// <summary>
        /// Restores the kind captured at construction. It must be disposed on the same thread that
        /// created it, because the manager keys values by the current thread.
        /// </summary>
        public void Dispose()
        {
            SubjectSearchKindManager.SetSubjectSearchKind(this.Param1);
        }
    }

    /// <summary>
    /// Base of all senders. Send is the only public entry point and always goes through the
    /// subclass's _Send. The class also carries the per-send state that subclasses read: document
    /// type, commissioned-check flag, permission and number-prefix flag.
    /// </summary>
    public abstract class AbstractSender : ISender
    {
        public Symfonia.Common.Defs.IResult Send(ISendingDocumentData documentData)
        {
            return this._Send(documentData);
        }

        protected abstract Symfonia.Common.Defs.IResult _Send(ISendingDocumentData documentData);

        /// <summary>
        /// Passed on to PerformSendDocument by every AdvancedSend variant.
        /// </summary>
        private bool addDocumentNumberPrefix = false;

        public event NotifyEventHandler<int> SendingProgressChanged;

        public AbstractSender(bool addDocumentNumberPrefix)
        {
            this.addDocumentNumberPrefix = addDocumentNumberPrefix;
        }

        /// <summary>
        /// Stays Empty until SetDocumentTypeByDocument is called. The contractor senders compare it
        /// with the agreements document type before choosing a permission.
        /// </summary>
        private Symfonia.Common.Defs.IIdentifier documentTypeId = Symfonia.Common.Defs.CIdentifier.Empty;
        /// <summary>
        /// Passed to PerformSendDocument as the commissioned-sending check. Only subclasses can set
        /// it, through the protected setter; the contractor senders turn it on.
        /// </summary>
        private bool sendingCommissioned = false;

        public void SetDocumentTypeByDocument(IDocument document)
        {
            documentTypeId = document.TypeId;
        }

        public bool CheckDocumentSendingCommissioned
        {
            get { return sendingCommissioned; }
            protected set { sendingCommissioned = value; }
        }

        /// <summary>
        /// Starts empty. Most subclasses assign a permission in their constructor, and some replace
        /// it in _Send depending on the document type.
        /// </summary>
        private string operationPermission = "";

        public string OperationPermission
        {
            get { return operationPermission; }
            set { operationPermission = value; }
        }

        /// <summary>
        /// Właściwość do kosntrolowania czy dodawać numer dokumetnu, jeżeli żaden obiekt(operacja) go nie dodał
        /// </summary>
        public bool AddDocumentNumberPrefix
        {
            get
            {
                return addDocumentNumberPrefix;
            }
            set
            {
                addDocumentNumberPrefix = value;
            }
        }

        public IIdentifier DocumentTypeId
        {
            get { return documentTypeId; }
        }
    }

    public abstract class SendByEmail : AbstractSender
    {
        private string email = string.Empty;

        public SendByEmail(string email, bool addDocumentNumberPrefix)
            : base(addDocumentNumberPrefix)
        {
            this.email = email;
        }

        public string Email
        {
            get { return email; }
            set
            {
                email = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }


        /// <summary>
        /// Runs the send under a permission scope made of the given operation permission plus the
        /// invoice, document and agreement edit permissions. The scope is disposed when the call
        /// returns. Any exception, including one from opening the scope, is added to the returned
        /// result rather than thrown.
        /// </summary>
        protected IResult AdvancedSend(ISendingDocumentData documentData, string operationPermission, bool onlySentDocuments, EDocumentSendRecipient recipient)
        {
            CResult result = CResult.New("AdvancedSend");
            try
            {
                using (SecurityManager.CreatePermissionScope(operationPermission
                    , PermissionData.EDF_Permission_SentElectronicInvoiceEdit
                    , PermissionData.EDF_Permission_SignedElectronicInvoiceEdit
                    , PermissionData.RDF_Permission_DocumentsEdit
                    , PermissionData.EDF_Permission_AgreementsManagement
                    ))
                {
                    // The constructor stores the address directly, so it can be null, while the
                    // Email setter turns null into empty. Both cases take this branch and use the
                    // worker built without an address; a non-empty address goes to the worker
                    // built with it.
                    if (string.IsNullOrEmpty(Email))
                    {
                        result.Check(FDocumentsSending.PerformSendDocument(
                                       operationPermission,
                                       documentData, new FDocumentsSending.EmailSendWorker(),
                                       this.CheckDocumentSendingCommissioned,
                                       onlySentDocuments,
                                       AddDocumentNumberPrefix, recipient));
                    }
                    else
                    {
                        result.Check(FDocumentsSending.PerformSendDocument(
                                       operationPermission,
                                       documentData, new FDocumentsSending.EmailSendWorker(Email),
                                       this.CheckDocumentSendingCommissioned,
                                       onlySentDocuments,
                                       AddDocumentNumberPrefix, recipient));
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }

    public abstract class SendByFile : AbstractSender
    {
        /// <summary>
        /// As with Email, the constructor can store null here, while the FilePath setter turns null
        /// into an empty string.
        /// </summary>
        private string filepath = string.Empty;

        public SendByFile(string filepath, bool addDocumentNumberPrefix)
            : base(addDocumentNumberPrefix)
        {
            this.filepath = filepath;
        }

        public string FilePath
        {
            get { return filepath; }
            set
            {
                filepath = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Same pattern as the email variant, but always with a FileSendWorker built from FilePath.
        /// Note the parameter order: permission first, then data. The scope here does not include
        /// the agreements-management permission.
        /// </summary>
        protected IResult AdvancedSend(string operationPermission, ISendingDocumentData documentData, bool sentOnly, EDocumentSendRecipient recipient)
        {
            CResult result = CResult.New("AdvancedSend");
            try
            {
                using (SecurityManager.CreatePermissionScope(operationPermission, PermissionData.EDF_Permission_SentElectronicInvoiceEdit, PermissionData.EDF_Permission_SignedElectronicInvoiceEdit, PermissionData.RDF_Permission_DocumentsEdit))
                {
                    result.Check(FDocumentsSending.PerformSendDocument(
                               operationPermission,
                                documentData, new FDocumentsSending.FileSendWorker(FilePath), CheckDocumentSendingCommissioned, sentOnly,
                                AddDocumentNumberPrefix, recipient));
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }
    }

    /// <br>Opis: Definicja wysyłania dokumentów do portalu biznesowego (Pooh).</br>
    public abstract class SendByBiznesPortal : AbstractSender
    {
        public SendByBiznesPortal(bool addDocumentNumberPrefix)
            : base(addDocumentNumberPrefix)
        {
        }

        /// <summary>
        /// Unlike the email and file variants, this returns nothing. The user's right to the
        /// operation is checked first. Both that check and the send result are passed to
        /// SCTUtility.Verify instead of being merged into a result. The commissioned flag is always
        /// true, only-sent is false and the recipient is the contractor, whatever the instance's
        /// own commissioned setting is.
        /// </summary>
        protected void AdvancedSend(ISendingDocumentData documentData, string operationPermission)
        {
            Symfonia.Common.Defs.SCTUtility.Verify(PrilaDex.Tools.SecurityManager
                .CheckCurrentUserOperationRight(operationPermission));
            using (PrilaDex.Tools.SecurityManager.CreatePermissionScope(operationPermission
                , PermissionData.EDF_Permission_SentElectronicInvoiceEdit
                , PermissionData.EDF_Permission_SignedElectronicInvoiceEdit
                , PermissionData.RDF_Permission_DocumentsEdit
                , PermissionData.EDF_Permission_AgreementsManagement
                ))
            {
                Symfonia.Common.Defs.SCTUtility.Verify(
                   FDocumentsSending.PerformSendDocument(
                       operationPermission,
                       documentData, new FDocumentsSending.PoohSendWorker(), true, false, this.AddDocumentNumberPrefix, EDocumentSendRecipient.ToContractor));
            }
        }

        /// <summary>
        /// Same as the overload above, except that the portal worker is built with the given e-mail
        /// address.
        /// </summary>
        protected void AdvancedSend(ISendingDocumentData documentData, string emailToIdentifiy, string operationPermission)
        {
            Symfonia.Common.Defs.SCTUtility.Verify(PrilaDex.Tools.SecurityManager
                .CheckCurrentUserOperationRight(operationPermission));
            using (PrilaDex.Tools.SecurityManager.CreatePermissionScope(operationPermission
                , PermissionData.EDF_Permission_SentElectronicInvoiceEdit
                , PermissionData.EDF_Permission_SignedElectronicInvoiceEdit
                , PermissionData.RDF_Permission_DocumentsEdit
                , PermissionData.EDF_Permission_AgreementsManagement
                ))
            {
                Symfonia.Common.Defs.SCTUtility.Verify(
                    FDocumentsSending.PerformSendDocument(
                        operationPermission,
                        documentData, new FDocumentsSending.PoohSendWorker(emailToIdentifiy), true, false, AddDocumentNumberPrefix, EDocumentSendRecipient.ToContractor));
            }
        }
    }

    /// <br>Opis: Definicja wysylania dokumentu do kontrahenta w postaci emaila.</br>
    public class SendToContractorByEmail : SendByEmail
    {
        /// <param name="email">Adres e-mail odbiorcy.</param>
        /// <br>Opis: Konstruktor wysylania dokumentu do kontrahenta w postaci emaila.</br>
        public SendToContractorByEmail(string email, bool addDocumentNumberPrefix)
            : base(email, addDocumentNumberPrefix)
        {
            // Sending to a contractor always runs the commissioned-sending check.
            this.CheckDocumentSendingCommissioned = true;

            OperationPermission = PermissionData.RDF_Permission_DocumentsSend;
        }

        /// <summary>
        /// Chooses the permission, then delegates to the email AdvancedSend with only-sent false
        /// and the contractor as recipient. An error result is returned at once, and exceptions are
        /// collected into the result.
        /// </summary>
        protected override Symfonia.Common.Defs.IResult _Send(ISendingDocumentData docData)
        {
            CResult result = CResult.New("SendToContractorByEmail");
            try
            {
                // For agreement documents the permission is replaced by the agreements-send right.
                // This relies on SetDocumentTypeByDocument having been called; otherwise the type
                // is Empty and the documents-send permission stays. The replacement is kept on the
                // instance, so it also applies to later sends.
                if (DocumentTypeId.GuidId == PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)
                {
                    OperationPermission = PermissionData.EDF_Permission_AgreementsSend;
                }

                if (result.Check(AdvancedSend(docData, OperationPermission, false, EDocumentSendRecipient.ToContractor)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }

    /// <br>Opis: Definicja wysyłania dokumentu do portalu biznesowego a następnie do kontrahenta.</br>
    public class SendToContractorByBiznesPortal : SendByBiznesPortal
    {
        /// <summary>
        /// Null selects the portal overload without an address; any other value, including empty,
        /// selects the overload with it.
        /// </summary>
        private string _emailToIdentify;

        public SendToContractorByBiznesPortal(bool addDocumentNumberPrefix)
            : base(addDocumentNumberPrefix)
        {
            this.CheckDocumentSendingCommissioned = true;
            _emailToIdentify = null;
            OperationPermission = PermissionData.RDF_Permission_DocumentsSend;
        }

        /// <summary>
        /// Chains to the first constructor for the commissioned flag and permission, then sets the
        /// address.
        /// </summary>
        public SendToContractorByBiznesPortal(bool addDocumentNumberPrefix, string emailToIdentify)
            : this(addDocumentNumberPrefix)
        {
            _emailToIdentify = emailToIdentify;
            OperationPermission = PermissionData.RDF_Permission_DocumentsSend;
        }

        /// <summary>
        /// The portal AdvancedSend returns nothing, so failures reach this result only as
        /// exceptions caught below. Success yields an empty result named after the class.
        /// </summary>
        protected override Symfonia.Common.Defs.IResult _Send(ISendingDocumentData data)
        {

            CResult result = CResult.New("SendToContractorByBiznesPortal");

            try
            {

                if (DocumentTypeId.GuidId == PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)
                {
                    OperationPermission = PermissionData.EDF_Permission_AgreementsSend;
                }

                // With null data nothing is sent and the result comes back with no entries.
                if (data != null)
                {
                    if (_emailToIdentify == null)
                    {
                        AdvancedSend(data, this.OperationPermission);
                    }
                    else
                    {
                        AdvancedSend(data, _emailToIdentify, this.OperationPermission);
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }
    }

    /// <br>Opis: Definicja wysyłania dokumentu do pliku.</br>
    public class SendToFile : SendByFile
    {
        /// <param name="filepath">Ściężka do pliku.</param>
        /// <br>Opis: Konstruktor wysyłania dokumentu do pliku.</br>
        public SendToFile(string filepath, bool addDocumentNumberPrefix)
            : base(filepath, addDocumentNumberPrefix)
        {
        }

        /// <summary>
        /// Exceptions from building the permission or from sending are added to the result.
        /// </summary>
        protected override Symfonia.Common.Defs.IResult _Send(ISendingDocumentData documentData)
        {
            CResult result = CResult.New("SendToFile");
            try
            {
                // The permission comes from the operation registered for the JPK functionality. If
                // no such operation exists, null is passed as the operation permission.
                // OperationPermission is never set by this class, so it stays empty and is not
                // used here.
                IOperation jpkReqOperation =
                    SecurityManager.GetOperation(ApplicationLineResourcesManager
                        .GetOperationRightIdentifierByFunctionality(ApplicationFuncionality
                            .JPK).GuidId);

                if (result.Check(AdvancedSend(jpkReqOperation != null ? jpkReqOperation.Shortcut : null, documentData, false, EDocumentSendRecipient.ToFile)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }

    /// <br>Opis: Definicja wysylania dokumentu do urzędu skarbowego w postaci e-maila.</br>
    public class SendToTaxOfficeByEmail : SendByEmail
    {
        public SendToTaxOfficeByEmail(string email, bool addDocumentNumberPrefix)
            : base(email, addDocumentNumberPrefix)
        {
            // Tax office sending uses the outer documents repository permission and leaves the
            // commissioned check off.
            OperationPermission = PermissionData.RDF_Permission_DocumentsSendToOuterDocumentsRepository;
        }

        protected override Symfonia.Common.Defs.IResult _Send(ISendingDocumentData documentData)
        {
            CResult result = CResult.New("SendToTaxOfficeByEmail");
            try
            {
                // Sends by e-mail to the tax office with only-sent false.
                if (result.Check(AdvancedSend(documentData, OperationPermission, false, EDocumentSendRecipient.ToTaxOffice)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }



    /// <br>Opis: Definicja wysyłania dokumentu do pliku.</br>
    public class SendToTaxOfficeByFile : SendByFile
    {
        /// <param name="filepath">Ściężka do pliku.</param>
        public SendToTaxOfficeByFile(string filepath, bool addDocumentNumberPrefix)
            : base(filepath, addDocumentNumberPrefix)
        {
            // Same permission as the tax office e-mail sender, but the send goes to a file.
            OperationPermission = PermissionData.RDF_Permission_DocumentsSendToOuterDocumentsRepository;
        }

        protected override Symfonia.Common.Defs.IResult _Send(ISendingDocumentData documentData)
        {
            CResult result = CResult.New("SendToTaxOfficeByFile");
            try
            {
                // Uses the file variant's argument order: permission before data.
                if (result.Check(AdvancedSend(OperationPermission, documentData, false, EDocumentSendRecipient.ToTaxOffice)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }

    /// <br>Opis: Definicja wysyłania dokumentu do pliku wraz z informacją o tym, że do kontroli fiskalnej.</br>
    public class SendToFiscalControlByFile : SendByFile
    {
        public SendToFiscalControlByFile(string filepath, bool addDocumentNumberPrefix)
            : base(filepath, addDocumentNumberPrefix)
        {
            // Both fiscal control senders use the fiscal-control send permission.
            OperationPermission = PermissionData.EDF_Permission_ElectronicInvoiceFiscalControlSend;
        }

        protected override Symfonia.Common.Defs.IResult _Send(ISendingDocumentData documentData)
        {
            CResult result = CResult.New("SendToFiscalControlByFile");
            try
            {
                // Only-sent is true here, unlike the contractor and tax office senders, and the
                // recipient is marked as fiscal control.
                if (result.Check(AdvancedSend(OperationPermission, documentData, true, EDocumentSendRecipient.ToFiscalControl)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }

    /// <br>Opis: Definicja wysyłania dokumentu do urzędu w postaci e-maila wraz z informacją o tym, że do kontroli fiskalnej.</br>
    public class SendToFiscalControlByEmail : SendByEmail
    {
        public SendToFiscalControlByEmail(string email, bool addDocumentNumberPrefix)
            : base(email, addDocumentNumberPrefix)
        {
            OperationPermission = PermissionData.EDF_Permission_ElectronicInvoiceFiscalControlSend;
        }

        protected override Symfonia.Common.Defs.IResult _Send(ISendingDocumentData documentData)
        {
            CResult result = CResult.New("SendToFiscalControlByEmail");
            try
            {
                // The e-mail form of the fiscal control send, with the same only-sent and
                // recipient settings as the file form.
                if (result.Check(AdvancedSend(documentData, OperationPermission, true, EDocumentSendRecipient.ToFiscalControl)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }

    /// <summary>
    /// Base for signing errors. A catch for SignException also catches SignValidException.
    /// </summary>
    [Serializable]
    public class SignException : SCTException
    {
        public SignException(string msg)
            : base(msg)
        {
        }
    }

    [Serializable]
    public class SignValidException : SignException
    {
        public SignValidException(string msg)
            : base(msg)
        {
        }
    }

    /// <summary>
    /// List element type for authorization data. Identifier, name, help keyword and image are
    /// constants. Enable is worked out again on every read.
    /// </summary>
    public class AuthorizationDataElementType : SimpleListedDetailedElementType, IListedDetailedElementType
    {
        public Guid Identifier
        {
            // A new Guid is built from the same fixed text on every read, so the value always
            // compares equal.
            get { return new Guid("39A5EA44-85E9-403C-9A9E-33BDBBABAA34"); }
        }

        public string Name
        {
            get { return "Dane autoryzacyjne"; }
        }

        public string HelpKeyWordForList
        {
            get { return String.Empty; }
        }

        public System.Drawing.Image ListImage
        {
            get { return PrilaDex.Resources.PublicImageResource.DocumentStamp_16; }
        }

        public PrilaDex.EnableState Enable
        {
            get
            {
                // When the right check succeeds, the state is returned just as constructed.
                EnableState _state = new EnableState();

                IResult checkResult = SecurityManager.CheckCurrentUserOperationRight(PrilaDex.CorePermissions.ParametersManagement);

                // A user without the parameters-management right gets a disabled state, with the
                // reason taken from the failed check's message.
                if (checkResult.Error)
                {
                    _state.Enable = false;
                    _state.Reason = Messenger.FindUserMessage(checkResult, false);
                }

                return _state;
            }
        }
    }

    /// <summary>
    /// Add action that allows an empty selection, so it can run with no contractor chosen. It opens
    /// the new-contractor wizard.
    /// </summary>
    public class ContractorAddNewAction : BaseAllowEmptyAction<ContractorElement>, IListedDetailedElementTypeAction, IListedDetailedElementAction
    {
        public string Name
        {
            get { return SubjectTextResource.ContractorAddingNew; }
        }

        public string ButtonName
        {
            get { return PublicTextResource.commonAddNew; }
        }

        public System.Drawing.Image ContextMenuImage
        {
            get { return PrilaDex.Resources.PublicImageResource.Add_16; }
        }

        public System.Drawing.Image ButtonImage
        {
            get { return ContextMenuImage; }
        }

        public bool Enabled
        {
            // The action is available only to users with the contractor edit right.
            get { return SecurityManager.GetCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.Edit)); }
        }

        /// <summary>
        /// Optional data handed to the wizard as the starting contractor. It is null unless code in
        /// the same assembly sets it before the action runs.
        /// </summary>
        internal IRepositoryContractor initialData = null;

        protected override IResult _Perform()
        {
            CResult result = new CResult("ContractorAddNewAction._Perform");

            IRepositoryContractor bodata;
            result.Add(ContractorWizardService.AddNewContractorWizard(initialData, out bodata));

            return result;
        }
    }

    /// <summary>
    /// Base for contractor actions that must not act on anonymized records. It needs a non-empty
    /// selection. Its _Perform does nothing and returns an empty result, so derived actions
    /// override it.
    /// </summary>
    public abstract class ContractorActionSensitive4Anonymized : BaseNotAllowEmptyAction<ContractorElement>
    {
        /// <summary>
        /// In the eaPremium product line the action is disabled when any selected element has a
        /// non-null anonymized feature value; for example, one anonymized contractor among five
        /// disables it. In other product lines, or with a null list, only Enabled decides.
        /// </summary>
        public override bool GetEnableState(IList<IListedDetailedElement> elementList)
        {
            bool result = this.Enabled;
            if (result && elementList != null && FConfig.ConfigurationProductLine == EConfigurationProductLine.eaPremium)
            {
                return !elementList.Any(c => c.GetFeatureValue(ContractorAnonymizedFeature.ID) != null);
            }

            return result;

        }

        protected override IResult _Perform(List<ContractorElement> elements)
        {
            return new CResult("Perform");
        }

    }


    public class ContractorDeleteAction : ContractorActionSensitive4Anonymized, IListedDetailedElementTypeAction, IListedDetailedElementAction
    {
        public string Name
        {
            get { return SubjectTextResource.ContractorDeleting; }
        }

        public string ButtonName
        {
            get { return PublicTextResource.commonDelete; }
        }

        public System.Drawing.Image ContextMenuImage
        {
            get { return PrilaDex.Resources.PublicImageResource.Delete_16; }
        }

        public System.Drawing.Image ButtonImage
        {
            get { return ContextMenuImage; }
        }

        public bool Enabled
        {
            // The action is available only to users with the contractor remove right.
            get { return SecurityManager.GetCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.Remove)); }
        }

        /// <summary>
        /// The contractor data is collected first. Each contractor is then locked for deletion and
        /// released at once, which checks that no other user holds it. The first failed lock throws
        /// before any deletion, because deletion runs only after the loop. For example, with three
        /// contractors selected and the second held elsewhere, the first lock is already released,
        /// the exception is thrown and nothing is deleted.
        /// </summary>
        protected override IResult _Perform(List<ContractorElement> contractors)
        {
            CResult result = new CResult("ContractorAddNewAction._Perform");

            ListedDetailedElementLock dataLock;
            List<IRepositoryContractor> repositoryContractorList = new List<IRepositoryContractor>();
            foreach (ContractorElement contractor in contractors)
            {
                repositoryContractorList.Add(contractor.ContractorData);
            }

            foreach (ContractorElement contractor in contractors)
            {
                // The product-line flag is passed to the lock, so eaPremium builds a different
                // kind of lock.
                dataLock = new ListedDetailedElementLock(contractor, LockTypeEnum.Delete, FConfig.ConfigurationProductLine == EConfigurationProductLine.eaPremium);
                // Zablokowanie rekordu
                if (!ListedDetailedElementLockService.LockResource(dataLock).Success)
                {
                    throw new Exception("Nie można usunąć kontrahenta. Dane zablokowane przez innego użytkownika.");
                }
                ListedDetailedElementLockService.UnlockResource(dataLock);
            }

            // All selected contractors are deleted in one wizard call, once every lock check has
            // passed.
            result.Add(ContractorWizardService.DeleteContractorsWizard(repositoryContractorList));

            return result;
        }
    }

    public class ContractorAddNewAgreementAction : BaseSingleNotAllowEmptyAction<ContractorElement>, IListedDetailedElementTypeAction, IListedDetailedElementAction
    {
        public string Name
        {
            get { return SubjectTextResource.ContractorAddingNewAgreement; }
        }

        public string ButtonName
        {
            get { return SubjectTextResource.ContractorAddNewAgreement; }
        }

        public System.Drawing.Image ContextMenuImage
        {
            get { return PrilaDex.Resources.PublicImageResource.ContractorAgreementAdd_16; }
        }

        public System.Drawing.Image ButtonImage
        {
            get { return ContextMenuImage; }
        }

        public bool Enabled
        {
            // Both conditions must hold: the electronic invoice usage check must succeed and the
            // user must have the agreements-management right. The usage check runs on every read.
            get { return DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success && SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement); }
        }

        public override RefreshMode RefreshModeAfterAction
        {
            get { return RefreshMode.Self; }
        }

        /// <summary>
        /// Same anonymization rule as ContractorActionSensitive4Anonymized: in eaPremium, any
        /// anonymized element in the selection disables the action.
        /// </summary>
        public override bool GetEnableState(IList<IListedDetailedElement> elementList)
        {
            bool result = this.Enabled;
            if (result && elementList != null && FConfig.ConfigurationProductLine == EConfigurationProductLine.eaPremium)
            {
                return !elementList.Any(c => c.GetFeatureValue(ContractorAnonymizedFeature.ID) != null);
            }

            return result;

        }

        /// <summary>
        /// The base class allows exactly one contractor, and its data goes to the new-agreement
        /// wizard.
        /// </summary>
        protected override IResult _Perform(ContractorElement contractor)
        {
            CResult result = new CResult("ContractorAddNewAgreementAction._Perform");

            result.Add(ContractorWizardService.AddNewContractorAgreementWizard(contractor.ContractorData));

            return result;
        }
    }

    /// <summary>
    /// Implements the action interface directly, with no base class, so it works on the raw element
    /// list. Its enable state ignores the selection and depends only on the remove-alignment right.
    /// </summary>
    public class ContractorRemoveAgree : IListedDetailedElementAction
    {
        public string Name
        {
            get { return SubjectTextResource.ContractorRemoveAgreeDescription; }
        }

        public string ButtonName
        {
            get { return Name; }
        }

        public System.Drawing.Image ContextMenuImage
        {
            get { return null; }
        }

        public System.Drawing.Image ButtonImage
        {
            get { return ContextMenuImage; }
        }

        public bool Enabled
        {
            get { return SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_RemoveContractorAlignment); }
        }

        public virtual RefreshMode RefreshModeAfterAction
        {
            get { return RefreshMode.Self; }

        }

        /// <summary>
        /// Elements that are not ContractorElement are skipped. If none qualify, an empty guid list
        /// is still passed to RemoveContractorsAgrees.
        /// </summary>
        public IResult Perform(IList<IListedDetailedElement> contractors)
        {
            CResult result = new CResult("ContractorInvertActivityAction.Perform");

            List<Guid> contractorGuids = new List<Guid>();
            foreach (IListedDetailedElement element in contractors)
            {
                if (element is ContractorElement)
                {
                    contractorGuids.Add(element.Identifier);
                }
            }
            result.Add(ContractorWizardService.RemoveContractorsAgrees(contractorGuids));

            return result;
        }

        public bool GetEnableState(IList<IListedDetailedElement> elementList)
        {
            return Enabled;
        }
    }

    /// <summary>
    /// Inverts the activity of every selected contractor in one wizard call. The base class
    /// requires a non-empty selection.
    /// </summary>
    public class ContractorInvertActivityAction : BaseNotAllowEmptyAction<ContractorElement>, IListedDetailedElementAction
    {
        public string Name
        {
            get { return PublicTextResource.commonInvertActivity; }
        }

        public string ButtonName
        {
            get { return Name; }
        }

        public System.Drawing.Image ContextMenuImage
        {
            get { return null; }
        }

        public System.Drawing.Image ButtonImage
        {
            get { return ContextMenuImage; }
        }

        public override bool Enabled
        {
            // The right is checked with the activity operation guid in its string form.
            get { return SecurityManager.GetCurrentUserOperationRight(FContractors.OperationsGuids.Activity.ToString()); }
        }

        public override RefreshMode RefreshModeAfterAction
        {
            get { return RefreshMode.Self; }
        }

        protected override IResult _Perform(List<ContractorElement> contractors)
        {
            CResult result = new CResult("ContractorInvertActivityAction.Perform");

            List<IRepositoryContractor> repositores = new List<IRepositoryContractor>();
            foreach (ContractorElement element in contractors)
            {
                repositores.Add(element.ContractorData);
            }
            // The wizard gets the contractor data objects, not the list elements.
            result.Add(ContractorWizardService.InvertActivityWizard(repositores));

            return result;
        }
    }
}
