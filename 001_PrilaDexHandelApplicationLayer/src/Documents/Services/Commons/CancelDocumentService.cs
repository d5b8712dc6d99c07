/*
 * Base for document cancellation services. Subclasses implement CancelDoc, while this class
 * decides whether cancellation is offered. It also provides checks that return either the document
 * or an error result for chaining. Permission checks treat any granted entry among the requested
 * codes as access.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public abstract class CancelDocumentService : ICancelDocService
    {
        protected readonly IOperationsPermissionsService operationsPermissionsService;
        protected readonly IDocumentTypeService documentTypeService;

        protected CancelDocumentService(IOperationsPermissionsService operationsPermissionsService, IDocumentTypeService documentTypeService)
        {
            this.operationsPermissionsService = operationsPermissionsService;
            this.documentTypeService = documentTypeService;
        }

        public abstract OperationResult CancelDoc(ExecuteOperationArgs args);

        /// <summary>
        /// Unpacks the document's flags into the value-based overload, so subclasses can override
        /// either form.
        /// </summary>
        public virtual bool CanCancel(BaseDocument doc, bool isInEditMode)
        {
            return CanCancel(isInEditMode, doc.IsIssued.Value, doc.Canceled.Value, doc.FkExported.Value, doc.BaseType.Value, doc.HmImported.Value);
        }

        /// <summary>
        /// Returns true only when every condition holds: not in edit mode, issued, not canceled,
        /// and either not exported or the user has the posted-document permission. The base type
        /// must also not be a correction type, and the document must not be imported. Example: an
        /// issued, exported document and a user without the permission gives false.
        /// </summary>
        public virtual bool CanCancel(bool isInEditMode, bool isIssued, bool isCanceled, bool fkExported, short baseType, bool hmImported)
        {
            // dokument musi byc wystawiony
            // dokument nie moze byc anulowany (wartosc kanceled = false)
            // jezeli dokument ksiegowany do FK nie powinien skasowac go operator, ktory nie ma praw 'Przeksiegowanie dokumentu'  
            // jezeli jest to dowolny dokument korygujcy to powoduje on  wykonej korekty (kolejna korekta na podstawie tego dokumentu nie powinna byc mozliwa)
            if (!isInEditMode && isIssued && !isCanceled)
                if (!fkExported || (fkExported && HasPostedDocPermissions))
                    if (!documentTypeService.IsCorrectionDocType(baseType) && !hmImported)
                        return true;
            return false;
        }

        /// <summary>
        /// Queried anew on every read, and true as soon as any returned entry grants access.
        /// </summary>
        protected bool HasPostedDocPermissions => operationsPermissionsService.
            GetPermissionsData(new[] { "HMF2011" }).Any(p => p.Access);

        /// <summary>
        /// A document with any related entry of type 'Dokumenty korygujące' cannot be cancelled.
        /// The match is on that exact type text.
        /// </summary>
        protected OperationResult<BaseDocument> CheckCorrectionDoc(ExecuteOperationArgs args, BaseDocument doc)
        {
            if (!doc.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>().Any(d => d.DocumentType.Value == "Dokumenty korygujące"))
                return Result.Ok(args, doc);
            return Result.Error<BaseDocument>(args, BaseDocumentMessages.CannotCancelCorrectedDocument(doc.Name.Value, doc.DocumentNumber.Value));
        }

        /// <summary>
        /// Passes the document on when any of the required permissions is granted. Otherwise the
        /// caller's message becomes the error.
        /// </summary>
        protected OperationResult<BaseDocument> CheckCancelDocPermissions(ExecuteOperationArgs args, BaseDocument doc, IList<string> requiredPermissions, string errorMessage)
        {
            if (!operationsPermissionsService.GetPermissionsData(requiredPermissions).Any(p => p.Access))
                return Result.Error<BaseDocument>(args, errorMessage);
            return Result.Ok(args, doc);
        }
    }
}
