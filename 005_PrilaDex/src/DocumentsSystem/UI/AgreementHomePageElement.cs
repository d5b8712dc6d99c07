/*
 * Adds a home-page element for agreements that shows four counters of agreement documents: to
 * send, to sign, unconfirmed and confirmed. Each counter is a HomePageItem that pairs a label with
 * two delegates: one counts matching documents for display, the other opens a list view. Both
 * delegates of an item read the same filter property, so the shown count and the opened list use
 * the same criteria. Each filter is parsed again from an XML string on every read, so no filter
 * state is kept between calls. The element is shown only when the user has the functionality
 * permission and is authorized for the sale document type.
 */
using System;
using System.Collections.Generic;

using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Types;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own;
using PrilaDex.UI.Controls;
using PrilaDex.UI;
using Symfonia.Common.StructTree;
using Symfonia.Common.Defs;
using PrilaDex;
using PrilaDex.AttributesOperations;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Tools;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Home-page block whose items are built once in the constructor and refreshed through their
    /// delegates.
    /// </summary>
    public class AgreementHomePageElement : PrilaDex.HomePageElementBase
    {
        #region --- interface ---

        /// <summary>
        /// The title goes to the base class, and the items are then added so that the Items list is
        /// complete once construction ends.
        /// </summary>
        public AgreementHomePageElement(): base("Umowy")
		{
			_PrepareItems();
		}

        #region --- overrides ---

        public override bool Visible
        {
            get
            {
                // The checks run in order and stop at the first that fails; the base visibility
                // applies only when both the functionality permission and the document type
                // authorization pass.
                if (!PrilaDex.Tools.SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.FastInvoices))
                    return false;
                else if (!DocumentsSystemManager.CheckDocumentTypeAuthorization(SaleDocuments.Guid))
                    return false;
                else
                    return base.Visible;
            }
        }

        #endregion

        #endregion

        #region --- implementation ---

        private void _PrepareItems()
        {
            // Each item gets a label, a delegate that returns the value text, and an ItemSelected
            // handler. The order of the Add calls sets the order of the items.
            HomePageItem hpi = new HomePageItem("Do wysłania: ", new ReturnEventHandler<string>(_VariableItemToSend));
            hpi.ItemSelected += new PrilaDex.NotifyEventHandler(_ClickItemToSend); //"Do wysłania: "
            this.Items.Add(hpi);

            HomePageItem hpi2 = new HomePageItem("Do podpisania: ", new ReturnEventHandler<string>(_VariableItemToSign));
            hpi2.ItemSelected += new PrilaDex.NotifyEventHandler(_ClickItemToSign); //"Do podpisania: "
            this.Items.Add(hpi2);

            HomePageItem hpi3 = new HomePageItem("Niepotwierdzonych: ", new ReturnEventHandler<string>(_VariableItemToConf));
            hpi3.ItemSelected += new PrilaDex.NotifyEventHandler(_ClickItemToConf);
            this.Items.Add(hpi3);

            HomePageItem hpi4 = new HomePageItem("Potwierdzonych: ", new ReturnEventHandler<string>(_VariableItemConf));
            hpi4.ItemSelected += new PrilaDex.NotifyEventHandler(_ClickItemConf);
            this.Items.Add(hpi4);
		}

        /// <summary>
        /// Counts SendingInvoicesAgreements elements that match _ToSendFilters, and passes the
        /// call's result to SCTUtility.Verify. A positive count is shown as a number, for example 3
        /// gives "3"; zero or less gives "brak".
        /// </summary>
        private string _VariableItemToSend() //"Do wysłania: "
        {
            int result;
            Symfonia.Common.Defs.SCTUtility.Verify(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(SendingInvoicesAgreements.Guid).GetElementsCount(out result, _ToSendFilters));

            if (result > 0) 
                return result.ToString();
            else 
                return "brak";
        }

        /// <summary>
        /// Opens the agreements list with the same filters used for the count, so the list matches
        /// the number shown. The result of SetNavigationPoint is passed to Messenger.ShowResult.
        /// </summary>
        private void _ClickItemToSend() //"Do wysłania: "
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier, SendingInvoicesAgreements.Guid, "do wysłania", _ToSendFilters));
        }

        /// <summary>
        /// Same counting pattern as the send counter, but with _ToSignFilters.
        /// </summary>
        private string _VariableItemToSign() //"Do podpisania: "
        {
            int result;
            Symfonia.Common.Defs.SCTUtility.Verify(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(SendingInvoicesAgreements.Guid).GetElementsCount(out result, _ToSignFilters));

            if (result > 0)
                return result.ToString();
            else
                return "brak";
        }

        /// <summary>
        /// Navigates with _ToSignFilters, so the list matches the count shown for this item.
        /// </summary>
        private void _ClickItemToSign() //"Do podpisania: "
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier, SendingInvoicesAgreements.Guid, "do podpisania", _ToSignFilters));
        }

        /// <summary>
        /// Same counting pattern, but with the unconfirmed filter.
        /// </summary>
        private string _VariableItemToConf()
        {
            int result;
            Symfonia.Common.Defs.SCTUtility.Verify(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(SendingInvoicesAgreements.Guid).GetElementsCount(out result, _ToConfirmFilters));

            if (result > 0) 
                return result.ToString();
            else 
                return "brak";
        }

        /// <summary>
        /// Navigates with _ToConfirmFilters, which is the filter the unconfirmed count uses.
        /// </summary>
        private void _ClickItemToConf()
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier, SendingInvoicesAgreements.Guid, "niepotwierdzone", _ToConfirmFilters));
        }

        /// <summary>
        /// Same counting pattern, but with the confirmed filter, which has no source condition.
        /// </summary>
        private string _VariableItemConf()
        {
            int result;
            Symfonia.Common.Defs.SCTUtility.Verify(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(SendingInvoicesAgreements.Guid).GetElementsCount(out result, _ConfirmedFilters));

            if (result > 0) 
                return result.ToString();
            else 
                return "brak";
        }

        /// <summary>
        /// Navigates with _ConfirmedFilters, matching the confirmed count.
        /// </summary>
        private void _ClickItemConf()
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier, SendingInvoicesAgreements.Guid, "potwierdzone", _ConfirmedFilters));
        }


        private List<IListedDetailedElementFeatureGroupValue> _ToSendFilters
        {
            get
            {
                // With RequireAllValues="1", a document must have IsSent 0 and must also match the
                // AgreementsSources value built from the Created source guid. The guid is inserted
                // into the XML at each read.
                string filterString = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsSent>0</IsSent></FilterValue><FilterValue><AgreementsSources><Operator>1</Operator><Value>" + AgreementSources.Elements.Created.Guid.ToString() + "</Value></AgreementsSources></FilterValue></FilterGroup></FilterSet>";
                List<IListedDetailedElementFeatureGroupValue> filters = null;
                // The XML is converted into filter objects for the SendingInvoicesAgreements type.
                // The conversion result is passed to CResult.Verify before the list is returned.
                CResult.Verify(DocumentsTypesFilters.GetListedDetailedFilter(new CIdentifier(SendingInvoicesAgreements.Guid), filterString, out filters));
                return filters;
            }
        }

        private List<IListedDetailedElementFeatureGroupValue> _ToSignFilters
        {
            get
            {
                // Same structure as the send filter, but the flag tested is IsSigned 0.
                string filterString = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsSigned>0</IsSigned></FilterValue><FilterValue><AgreementsSources><Operator>1</Operator><Value>" + AgreementSources.Elements.Created.Guid.ToString() + "</Value></AgreementsSources></FilterValue></FilterGroup></FilterSet>";
                List<IListedDetailedElementFeatureGroupValue> filters = null;
                CResult.Verify(DocumentsTypesFilters.GetListedDetailedFilter(new CIdentifier(SendingInvoicesAgreements.Guid), filterString, out filters));
                return filters;
            }
        }

        private List<IListedDetailedElementFeatureGroupValue> _ToConfirmFilters
        {
            get
            {
                // Same structure again, this time testing IsConfirmed 0 together with the Created
                // source condition.
                string filterString = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsConfirmed>0</IsConfirmed></FilterValue><FilterValue><AgreementsSources><Operator>1</Operator><Value>" + AgreementSources.Elements.Created.Guid.ToString() + "</Value></AgreementsSources></FilterValue></FilterGroup></FilterSet>";
                List<IListedDetailedElementFeatureGroupValue> filters = null;
                CResult.Verify(DocumentsTypesFilters.GetListedDetailedFilter(new CIdentifier(SendingInvoicesAgreements.Guid), filterString, out filters));
                return filters;
            }
        }

        private List<IListedDetailedElementFeatureGroupValue> _ConfirmedFilters
        {
            get
            {
                // Unlike the other three filters, this one has no AgreementsSources condition, so
                // confirmed documents are counted whatever their source.
                string filterString = "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><IsConfirmed>1</IsConfirmed></FilterValue></FilterGroup></FilterSet>";
                List<IListedDetailedElementFeatureGroupValue> filters = null;
                CResult.Verify(DocumentsTypesFilters.GetListedDetailedFilter(new CIdentifier(SendingInvoicesAgreements.Guid), filterString, out filters));
                return filters;
            }
        }
        #endregion
    }
}
