/*
 * A home page section titled "e-Podpisy" with one entry showing the user's default own
 * e-signature. Its text is worked out by _VariableItem each time the item asks. Clicking the entry
 * navigates to the settings list of own signatures, filtered by the same default-only filter.
 * Visibility needs administrate permission and the stamps-for-signing parameter switched off, the
 * reverse of StampHomePageElement, so the two are never visible together.
 */
using System.Collections.Generic;

using PrilaDex.Definitions;
using Symfonia.Common.Defs;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem;
using Symfonia.Common.UI.Controls.Interfaces;
using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.DocumentsSystem.UI;

namespace PrilaDex.Sign.UI
{
    public class SignHomePageElement : HomePageElementBase
    {
        public SignHomePageElement() : base("e-Podpisy")
        {
            _PrepareItems();
        }

        private void _PrepareItems()
        {
            HomePageItem item = new HomePageItem("Używany e-Podpis: ", _VariableItem);
            item.ItemSelected += _ClickItem;
            Items.Add(item);
        }

        /// <summary>
        /// Without a current person the lookup is skipped, signs stays null and "brak" is returned.
        /// Otherwise SCTUtility.Verify checks the lookup result. Only exactly one match gives text
        /// such as "Name (short date)"; zero or several matches give "brak".
        /// </summary>
        private string _VariableItem()
        {
            List<ISign> signs = null;
            if (CommonDataService.CurrentPerson != null)
            {
                SCTUtility.Verify(FSigns.GetOwnSignatures(out signs, _DefaultFilters));
            }

            if (signs == null)
                return "brak";
            else if (signs.Count == 1)
                return signs[0].Name + " (" + signs[0].Validto.ToShortDateString() + ")";
            else
                return "brak";
        }

        private void _ClickItem()
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(ApplicationUIManager.NAVID_SETTINGS, new OwnSignatureElementType().Identifier, "domyślny", _DefaultFilters));
        }

        /// <summary>
        /// Each access builds a new list with one filter group requiring SignatureDefaultFeature to
        /// be yes. Both the lookup and the navigation use it.
        /// </summary>
        private List<IListedDetailedElementFeatureGroupValue> _DefaultFilters
        {
            get
            {
                List<IListedDetailedElementFeatureGroupValue> filters = new List<IListedDetailedElementFeatureGroupValue>();
                filters.Add(new BaseListedDetailedElementFeatureFilterGroup(true, (IListedDetailedElementFeatureFilterValue)new SimpleYesNoFeatureFilterValue(new SignatureDefaultFeature(true), true)));
                return filters;
            }
        }

        public override bool Visible
        {
            get
            {
                if (!SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.EDFAdministrate))
                    return false;
                return !ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning);
            }
        }
    }
}
