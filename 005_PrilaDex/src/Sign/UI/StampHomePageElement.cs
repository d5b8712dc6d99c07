/*
 * A home page section titled "e-Pieczęcie" with one entry showing the user's default own e-stamp.
 * Its text is computed by _VariableItem when requested. Clicking navigates to the settings list of
 * own stamps, filtered by the same default-only filter. The section appears only with administrate
 * permission and the stamps-for-signing parameter switched on, the reverse of SignHomePageElement.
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
    public class StampHomePageElement : HomePageElementBase
    {
        public StampHomePageElement() : base("e-Pieczęcie")
        {
            _PrepareItems();
        }

        private void _PrepareItems()
        {
            HomePageItem item = new HomePageItem("Używana e-Pieczęć: ", _VariableItem);
            item.ItemSelected += _ClickItem;
            Items.Add(item);
        }

        private string _VariableItem()
        {
            List<ISign> stamps;
            // The stamp lookup runs on every call, and SCTUtility.Verify checks its result.
            SCTUtility.Verify(FSigns.GetOwnStamps(out stamps, _DefaultFilters));

            // A null list, no stamps, or more than one stamp all give "brak". Exactly one gives
            // its name and short expiry date.
            if (stamps == null)
                return "brak";
            else if (stamps.Count == 1)
                return stamps[0].Name + " (" + stamps[0].Validto.ToShortDateString() + ")";
            else
                return "brak";
        }

        private void _ClickItem()
        {
            Messenger.ShowResult(UIManager.SetNavigationPoint(ApplicationUIManager.NAVID_SETTINGS, new OwnStampElementType().Identifier, "domyślna", _DefaultFilters));
        }

        private List<IListedDetailedElementFeatureGroupValue> _DefaultFilters
        {
            get
            {
                // A fresh list with one group that requires StampDefaultFeature to be yes. It is
                // shared by the lookup and the navigation target.
                List<IListedDetailedElementFeatureGroupValue> filters = new List<IListedDetailedElementFeatureGroupValue>();
                filters.Add(new BaseListedDetailedElementFeatureFilterGroup(true, (IListedDetailedElementFeatureFilterValue)new SimpleYesNoFeatureFilterValue(new StampDefaultFeature(true), true)));
                return filters;
            }
        }

        public override bool Visible
        {
            get
            {
                if (!SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.EDFAdministrate))
                    return false;
                return ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning);
            }
        }
    }
}
