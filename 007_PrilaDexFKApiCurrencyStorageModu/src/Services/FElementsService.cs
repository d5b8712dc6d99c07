/*
 * Event handlers that refuse user changes to dictionaries, and to dictionary elements, whose
 * element kind shortcut is 'Magazyn walut'. A modify or remove is cancelled with a message through
 * SCTCancelDataChangingEventArgs.
 */
#region

using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Users.TreeExt;

#endregion

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services
{
    
    public class FElementsService
    {
        /// <summary>
        /// Only real changes are blocked; a TestOnly check passes, and only elements of kind
        /// PL_FK_DICTELEMENT are examined.
        /// </summary>
        public void FElements_ElementChanging(object sender, CancelElementChangingEventArgs e)
        {
            if (e.TestOnly == false)
            {
                if (e.Element.ElementKindObj.ElementType ==
                   ElementKindType.PL_FK_DICTELEMENT)
                {
                    if (e.ChangeType == DataChangeType.DC_Modify || e.ChangeType == DataChangeType.DC_Remove)
                    {
                        if (e.Element.ElementKindObj.Shortcut == "Magazyn walut")
                        {
                            ((SCTCancelDataChangingEventArgs)e).CancelChange("Modyfikacja/usuwanie elementów słownika wymaganych przez moduł Magazyn walut jest niedozwolone");
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Unlike the element handler, this checks the shortcut of the old dictionary and does not
        /// look at TestOnly.
        /// </summary>
        public void FDicts_DictionaryChanging(object sender, CancelDictionaryChangingEventArgs e)
        {
            if (e.ChangeType == DataChangeType.DC_Modify || e.ChangeType == DataChangeType.DC_Remove)
            {
                if (((IElementKind)e.OldDict).Shortcut == "Magazyn walut")
                {
                    ((SCTCancelDataChangingEventArgs)e).CancelChange("Modyfikacja/usuwanie słownika wymaganego przez moduł Magazyn walut jest niedozwolone");  
                }
            }
        }
    }
}
