/*
 * Builds the purchase e-invoice tile for the home page. It has three rows that count electronic
 * purchase documents awaiting acceptance, awaiting verification and already verified. Each row
 * pairs a text callback that fetches a count with a click handler that opens the document list at
 * a navigation point. Both read the same filter property, so the number shown and the list opened
 * use the same criteria. Each filter property turns a fixed XML filter into a feature-value list
 * through DocumentsTypesFilters, again on every read. The tile is visible only with both the
 * e-invoice module permission and authorization for the purchase document type.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;

using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Tools;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Element strony domowej związany z dokumentami zakuproawymi.
    /// </summary>
    public class PurchaseDocHomePageElement
        : PrilaDex.HomePageElementBase
    {
        public PurchaseDocHomePageElement()
            : base("e-Faktury zakupu")
        {
            // The rows are registered once, at construction; the callbacks passed in compute each
            // row's text later, whenever the tile asks for it.
            _PrepareItems();
        }

        private void _PrepareItems()
        {
            // One local is reused for every row, but each new HomePageItem gets its own handler
            // before it is added, so the reuse never mixes handlers between rows.
            HomePageItem _item;

            _item = new HomePageItem("Do zaakceptowania: ", _VariableItemToAccept);
            _item.ItemSelected += _ClickItemToAccept;
            Items.Add(_item);

            _item = new HomePageItem("Do zweryfikowania: ", _VariableItemToVerify);
            _item.ItemSelected += _ClickItemToVerify;
            Items.Add(_item);

            _item = new HomePageItem("Zweryfikowane: ", _VariableItemVerified);
            _item.ItemSelected += _ClickItemVerified;
            Items.Add(_item);
        }

        /// <summary>
        /// Returns the row text: the count of electronic, not yet accepted purchase documents as
        /// digits, so 7 gives "7", or the word "brak" when the count is not above 0.
        /// </summary>
        private string _VariableItemToAccept()
        {
            int _cnt = 0;
            // The count comes from the element type for purchase documents, narrowed by
            // _ToAcceptFilters; the initial 0 is replaced through the out argument, and the call's
            // result goes to SCTUtility.Verify.
            SCTUtility.Verify(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(
                DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid).GetElementsCount(out _cnt, _ToAcceptFilters));
            if (_cnt > 0)
                return _cnt.ToString();
            else
                return "brak";
        }

        private void _ClickItemToAccept()
        {
            // Opens the purchase document list under this title with the same filter used for the
            // count, so the list matches the number shown; the navigation result is passed to
            // Messenger.ShowResult.
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier,
                DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid, "e-Faktury do zaakceptowania", _ToAcceptFilters));
        }

        /// <summary>
        /// Same pattern as the acceptance row, counting with the not-yet-verified filter instead.
        /// </summary>
        private string _VariableItemToVerify()
        {
            int _cnt = 0;
            SCTUtility.Verify(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(
                DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid).GetElementsCount(out _cnt, _ToVerifyFilters));
            if (_cnt > 0)
                return _cnt.ToString();
            else
                return "brak";
        }

        private void _ClickItemToVerify()
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier,
                DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid, "e-Faktury do zweryfikowania", _ToVerifyFilters));
        }

        /// <summary>
        /// Same pattern again, counting documents that are already verified.
        /// </summary>
        private string _VariableItemVerified()
        {
            int _cnt = 0;
            SCTUtility.Verify(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(
                DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid).GetElementsCount(out _cnt, _VerifiedFilters));
            if (_cnt > 0)
                return _cnt.ToString();
            else
                return "brak";
        }

        private void _ClickItemVerified()
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier,
                DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid, "e-Faktury zweryfikowane", _VerifiedFilters));
        }

        /// <summary>
        /// Filter for the acceptance row: one group with RequireAllValues="1", so a document must
        /// be both not accepted (IsAccepted 0) and electronic (IsElectronic 1).
        /// </summary>
        private List<IListedDetailedElementFeatureGroupValue> _ToAcceptFilters
        {
            get
            {
                string _xmlFilter = null;
                _xmlFilter = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsAccepted>0</IsAccepted></FilterValue><FilterValue><IsElectronic>1</IsElectronic></FilterValue></FilterGroup></FilterSet>";

                List<IListedDetailedElementFeatureGroupValue> _filters = null;
                // Each read of the property parses the XML again via GetListedDetailedFilter for
                // the purchase type, so the count and the click each call it separately.
                CResult _result = DocumentsTypesFilters.GetListedDetailedFilter(
                    new CIdentifier(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid),
                    _xmlFilter,
                    out _filters);
                CResult.Verify(_result);
                return _filters;
            }
        }

        /// <summary>
        /// Differs from the acceptance filter only in testing IsVerified 0 instead of IsAccepted 0.
        /// </summary>
        private List<IListedDetailedElementFeatureGroupValue> _ToVerifyFilters
        {
            get
            {
                string _xmlFilter = null;
                _xmlFilter = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsVerified>0</IsVerified></FilterValue><FilterValue><IsElectronic>1</IsElectronic></FilterValue></FilterGroup></FilterSet>";

                List<IListedDetailedElementFeatureGroupValue> _filters = null;
                CResult _result = DocumentsTypesFilters.GetListedDetailedFilter(
                    new CIdentifier(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid),
                    _xmlFilter,
                    out _filters);
                CResult.Verify(_result);
                return _filters;
            }
        }

        /// <summary>
        /// Tests IsVerified 1, so this row and the to-verify row split electronic purchase
        /// documents by their verification flag.
        /// </summary>
        private List<IListedDetailedElementFeatureGroupValue> _VerifiedFilters
        {
            get
            {
                string _xmlFilter = null;
                _xmlFilter = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsVerified>1</IsVerified></FilterValue><FilterValue><IsElectronic>1</IsElectronic></FilterValue></FilterGroup></FilterSet>";

                List<IListedDetailedElementFeatureGroupValue> _filters = null;
                CResult _result = DocumentsTypesFilters.GetListedDetailedFilter(
                    new CIdentifier(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid),
                    _xmlFilter,
                    out _filters);
                CResult.Verify(_result);
                return _filters;
            }
        }
        /// <summary>
        /// The tile is hidden unless the user has the e-invoice module permission and is authorized
        /// for the purchase document type; only when both hold does the base class decide.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if (!SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.e_FacturesModule))
                    return false;
                if (!DocumentsSystemManager.CheckDocumentTypeAuthorization(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid))
                    return false;
                else
                    return base.Visible;
            }
        }
    }
}
