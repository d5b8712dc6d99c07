/*
 * Builds the sales e-invoice tile for the home page, with two rows: electronic sales documents
 * waiting to be signed and waiting to be sent. The sign row only counts matching documents. The
 * send row loads the documents themselves so it can also report how many already had a send
 * attempt. Each row's text callback and click handler read the same filter property, which
 * rebuilds its list from a fixed XML filter on every read. The tile is visible only with the
 * e-invoice module permission and authorization for the sales document type.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;

using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.DocumentsSystem.Common;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.Services;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Element strony domowej związany z dokumentami sprzedażowymi.
    /// </summary>
    public class SalesDocHomePageElement
        : PrilaDex.HomePageElementBase
    {
        public SalesDocHomePageElement()
            : base("e-Faktury sprzedaży")
        {
            _PrepareItems();
        }

        private void _PrepareItems()
        {
            HomePageItem _item;

            // The sign row is added first, so it appears above the send row.
            _item = new HomePageItem("Do podpisania: ", _VariableItemToSign);
            _item.ItemSelected += _ClickItemToSign;
            Items.Add(_item);

            _item = new HomePageItem("Do wysłania: ", _VariableItemToSend);
            _item.ItemSelected += _ClickItemToSend;
            Items.Add(_item);
        }

        /// <summary>
        /// Returns the number of electronic, unsent sales documents plus how many of them carry a
        /// LastTrySentDate: 4 documents of which 1 has that date give "4 (w tym błędy wysyłki: 1)",
        /// 4 with none give "4", and 0 gives "brak".
        /// </summary>
        private string _VariableItemToSend()
        {
            List<IListedDetailedElement> _elements = null; 
            int _sentErrors = 0;

            // Unlike the other rows, this fetches the elements rather than just a count, because
            // each document has to be inspected.
            SCTUtility.Verify(DocumentsSystem.UI.Tools.ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(
                DocumentsHierarchy.Types.Own.SaleDocuments.Guid).GetElements(out _elements, _ToSendFilters));
            foreach (var _item in _elements)
            {
                // Only elements that are a ListedDetailedDocument wrapping an ISaleDocument are
                // checked; any other element still counts toward the total but never as a send
                // error.
                if (_item is ListedDetailedDocument)
                {
                    ListedDetailedDocument _ListedDetailedDocument = _item as ListedDetailedDocument;
                    ISaleDocument _SaleDocument = _ListedDetailedDocument.Document as ISaleDocument;
                    
                    if(_SaleDocument != null)
                    {
                        // A document the filter still reports as not sent but with a
                        // LastTrySentDate set is counted as a failed send.
                        if (_SaleDocument.LastTrySentDate.HasValue)
                            _sentErrors++;
                    }
                }
            }
            
            if (_elements.Count > 0)
                return _elements.Count.ToString() + (_sentErrors>0 ? " (w tym błędy wysyłki: " + _sentErrors.ToString() + ")" : "");
            else
                return "brak";
        }

        private void _ClickItemToSign()
        {
            // Opens the sales document list with the signing filter, matching the count shown by
            // _VariableItemToSign.
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier,
                DocumentsHierarchy.Types.Own.SaleDocuments.Guid, "e-Faktury do podpisania", _ToSignFilters));
        }

        private string _VariableItemToSign()
        {
            int _cnt = 0;
            SCTUtility.Verify(DocumentsSystem.UI.Tools.ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(
                DocumentsHierarchy.Types.Own.SaleDocuments.Guid).GetElementsCount(out _cnt, _ToSignFilters));
            if (_cnt > 0)
                return _cnt.ToString();
            else
                return "brak";
        }

        private void _ClickItemToSend()
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier,
                DocumentsHierarchy.Types.Own.SaleDocuments.Guid, "e-Faktury do wysłania", _ToSendFilters));
        }

        /// <summary>
        /// One group with RequireAllValues="1": a document must have IsSent 0 and IsElectronic 1.
        /// </summary>
        private List<IListedDetailedElementFeatureGroupValue> _ToSendFilters
        {
            get
            {
                string _xmlFilter = null;
                _xmlFilter = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsSent>0</IsSent></FilterValue><FilterValue><IsElectronic>1</IsElectronic></FilterValue></FilterGroup></FilterSet>";

                List<IListedDetailedElementFeatureGroupValue> _filters = null;
                CResult _result = DocumentsTypesFilters.GetListedDetailedFilter(
                    new CIdentifier(DocumentsHierarchy.Types.Own.SaleDocuments.Guid),
                    _xmlFilter,
                    out _filters);
                CResult.Verify(_result);
                return _filters;
            }
        }

        /// <summary>
        /// Same shape as the send filter, testing IsSigned 0 instead.
        /// </summary>
        private List<IListedDetailedElementFeatureGroupValue> _ToSignFilters
        {
            get
            {
                string _xmlFilter = null;
                _xmlFilter = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsSigned>0</IsSigned></FilterValue><FilterValue><IsElectronic>1</IsElectronic></FilterValue></FilterGroup></FilterSet>";

                List<IListedDetailedElementFeatureGroupValue> _filters = null;
                CResult _result = DocumentsTypesFilters.GetListedDetailedFilter(
                    new CIdentifier(DocumentsHierarchy.Types.Own.SaleDocuments.Guid),
                    _xmlFilter,
                    out _filters);
                CResult.Verify(_result);
                return _filters;
            }
        }
        /// <summary>
        /// The tile is shown only with the e-invoice module permission and sales document type
        /// authorization; then the base class decides.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if (!SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.e_FacturesModule))
                    return false;
                if (!DocumentsSystemManager.CheckDocumentTypeAuthorization(DocumentsHierarchy.Types.Own.SaleDocuments.Guid))
                    return false;
                else
                    return base.Visible;
            }
        }
    }
}
