/*
 * Builds the home page tile for unknown files, with one row that counts documents of the unknown
 * documents type and opens their list when clicked. Unlike the e-invoice tiles it passes no
 * filter, so both the count and the list cover every document of that type.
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
    /// Element strony domowej związany z nieznanymi dokumentami - merytorycznie nieuzupełnionymi.
    /// </summary>
    public class UnknownDocHomePageElement
        : PrilaDex.HomePageElementBase
    {
        public UnknownDocHomePageElement() 
            : base("Nieznane pliki")
        {
            _PrepareItems();
        }

        private void _PrepareItems()
        {
            HomePageItem _item;

            _item = new HomePageItem("Liczba plików: ", _VariableItem);
            _item.ItemSelected += _ItemSelected;
            Items.Add(_item);
        }

        private void _ItemSelected()
        {
            // Title and filter are passed as typed nulls, so the list opens with no filter and no
            // title supplied here.
            Messenger.ShowResult(UIManager.SetNavigationPoint(DocumentsUIManager.NavigationGroupIdentifier,
                DocumentsHierarchy.Types.Others.UnknownDocuments.Guid, (string)null, (List<IListedDetailedElementFeatureGroupValue>)null));
        }

        private string _VariableItem()
        {
            int _cnt = 0;
            SCTUtility.Verify(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(
                DocumentsHierarchy.Types.Others.UnknownDocuments.Guid).GetElementsCount(out _cnt, null));
            // A count above 0 is shown as digits; otherwise the row shows the word "brak".
            if (_cnt > 0)
                return _cnt.ToString();
            else
                return "brak";
        }

        public override bool Visible
        {
            get
            {
                // Type authorization is checked before the basic module permission, the reverse
                // order of the e-invoice tiles; both must pass before base.Visible is used.
                if (!DocumentsSystemManager.CheckDocumentTypeAuthorization(DocumentsHierarchy.Types.Others.UnknownDocuments.Guid))
                    return false;
                else if (!SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.BasicModule))
                    return false;
                else
                    return base.Visible;
            }
        }
    }
}
