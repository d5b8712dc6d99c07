/*
 * Base view-model contract for document editors, parameterised by the document's DTO type. It
 * joins the document part contract with card-index details and closing-related interfaces, and
 * adds numbering, type, kind, catalog and state flags, edit, save and issue commands, and the
 * Edit, Open, LoadData, GetData and Save operations. OnSaveSucceeded hands subscribers both the
 * view model and its DTO.
 */
using System.Windows.Input;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.App.Interfaces.BasUpdate;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    /// <summary>
    /// Interface common for all Documents
    /// </summary>
    /// <typeparam name="T">document dto type</typeparam>
    public interface IDocumentBaseViewModel<T> : IDocumentPartViewModel<T>, PrilaDex.Common.Interfaces.ViewModels.ICardIndexDetailsViewModel, PrilaDex.App.Interfaces.IClosingAware, PrilaDex.App.Interfaces.IAskBeforeClose, PrilaDex.App.Interfaces.IClosingFrame where T : class
    {
        #region Fields
        int? CatalogId { get; set; }
        string DocumentNumber { get; set; }
        DocumentNumeration DocumentNumeration { get; }
        int? DocumentNumerationId { get; set; }
        IEnumerable<DocumentNumeration> DocumentNumerationsSource { get; }
        DocumentBaseTypeEnum DocumentBaseType { get; }
        /// <summary>
        /// The document type is exposed both as an object and as a nullable id, and both are
        /// settable.
        /// </summary>
        DocumentType DocumentType { get; set; }
        int? DocumentTypeId { get; set; }
        IDocumentTypeRepository DocumentTypeRepository { get; set; }
        ICommand EditCommand { get; }
        /// <summary>
        /// Id is nullable, whereas Guid is a non-nullable value, so Guid can still identify the
        /// document when Id is null.
        /// </summary>
        int? Id { get; }
        System.Guid Guid { get; }
        bool InProgress { get; set; }
        bool IsCurrencyDocument { get; }
        bool IsGoingIssue { get; }
        bool IsIssued { get; }
        bool IsIORecUsed { get; }
        System.DateTime? IssueDate { get; }
        /// <summary>   Determines if the document is read-only or not.  </summary>
        /// <value> true if this document is read only, false if not. </value>
        bool IsReadOnly { get; }
        ICommand IssueCommand { get; }
        int? KindId { get; set; }
        ICommand SaveCommand { get; }
        /// <summary>
        /// Kept separate from SaveCommand and IssueCommand, so a view can bind either set of
        /// commands.
        /// </summary>
        ICommand SaveCommandSQLXML { get; }
        ICommand IssueCommandWithSQL { get; }


        PrilaDex.Common.Interfaces.IShowMessage ShowMessageService { get; set; }

        IDocumentRelatedDataInfoService RelatedDataInfoService { get; set; }


        /// <summary>
        /// Handlers receive the view model itself and its DTO of type T, with no cast needed.
        /// </summary>
        event System.Action<IDocumentBaseViewModel<T>, T> OnSaveSucceeded;

        void Edit(int documentId);
        T GetData();
        void LoadData();
        void Open(int documentId);
        bool Save();

        Common.Application.WorkingContext WorkingContext { get; }

        ILinkClient LinkClient { get; }

        string HeaderInfo { get; set; }

        string TagField { get; set; }

        bool RefreshPositionSettlements { get; set; }
        IBasUpdateHelper BasUpdate { get; }
        #endregion
    }
}
