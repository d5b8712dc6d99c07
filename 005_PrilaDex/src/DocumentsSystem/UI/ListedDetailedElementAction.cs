/*
 * Adapts a display element action to the action interface of the listed/detailed view. It exposes
 * the display action's text, image and refresh mode, and forwards Perform calls to the element
 * action's PerformAction delegate. That delegate receives the element identifiers, each wrapped in
 * a new CIdentifier, plus an argument object carrying the parent scope and the current FilterSet.
 * Errors from the delegate and caught exceptions are gathered into a CResult instead of being
 * thrown to the caller. GetEnableState tries the documents check first, then the data check, then
 * the parameterless IsEnabled.
 */
using PrilaDex.Documents;
using Symfonia.Common.Defs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PrilaDex.DocumentsSystem.UI
{
    internal class ListedDetailedElementAction : IListedDetailedFilteredElementTypeAction
    {
        private IDisplayElementAction displayAction;
        private IIdentifier scope;
        /// <summary>
        /// Read at every Perform call, so assigning it after construction changes the filter set
        /// that later calls pass to the delegate.
        /// </summary>
        public IListedDetailedElementFeatureFilterSet FilterSet { get; set; } = null;
 
        public ListedDetailedElementAction(IDisplayElementAction action, IIdentifier actionParentScope)
        {
            // Only action is validated; actionParentScope may be null and is passed to the
            // argument object as is.
            if(action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            this.displayAction = action;
            this.scope = actionParentScope;
        }

        public IDisplayElementAction Action => displayAction;

        public string Name => displayAction.Text;

        public Image ContextMenuImage => displayAction.Image;

        public Image ButtonImage => ContextMenuImage;

        /// <summary>
        /// Zwraca true, gdy akcja jest tworzona z pustą listą elementów
        /// </summary>
        public bool AllowEmptyAction => displayAction.Placement == ItemPlacements.HeaderAndTile;

        public string ButtonName => displayAction.Text;

        public RefreshMode RefreshModeAfterAction => displayAction.RefreshModeAfterActionPerform;

        public IResult Perform(IList<IListedDetailedElement> elementList)
        {
            CResult result = new CResult("Perform");

            try
            {
                List<IIdentifier> listedIdentifiers = new List<IIdentifier>();
                // A null elementList gives an empty identifier list, so the delegate is still
                // called, just with no identifiers.
                if (elementList != null)
                {
                    foreach (var element in elementList)
                    {
                        listedIdentifiers.Add(new CIdentifier(element.Identifier));
                    }
                }

                // When no PerformAction delegate is set, nothing runs and the result comes back
                // with nothing added.
                if (displayAction.ElementAction.PerformAction != null)
                {
                    if (result.Check(displayAction.ElementAction.PerformAction(listedIdentifiers,
                                                                               new ParentScopeActionWithFilterSetPerformActionArgs(scope, FilterSet))).Error)
                        return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        public IResult Perform()
        {
            CResult result = new CResult("Perform");

            try
            {
                // Only HeaderAndTile actions may run without elements; any other placement throws,
                // and the catch below turns that into an error in the result.
                if (AllowEmptyAction)
                {
                    var listedIdentifiers = new List<IIdentifier>();
                    if (displayAction.ElementAction.PerformAction != null)
                        if (result.Check(displayAction.ElementAction.PerformAction(listedIdentifiers, 
                            new ParentScopeActionWithFilterSetPerformActionArgs(scope, FilterSet))).Error)
                            return result;
                }
                else
                    throw new Exception("Ta akcja nie może zostać wykonana bez parametrów");
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        public bool GetEnableState(IList<IListedDetailedElement> elementList)
        {
            if (elementList != null && displayAction.ElementAction.IsEnabledForDocuments != null)
            {
                // Elements that are not ListedDetailedDocument become null entries in this array.
                var documentsArray = elementList.Select(e => e as ListedDetailedDocument).ToArray();
                // The documents check is used only when every non-null element casts to a
                // document; for example, 3 documents plus 1 other element gives 3 against 4, so
                // control falls through to the data check.
                if (documentsArray.Count(e => e != null) == elementList.Count(e => e != null))
                    return displayAction.ElementAction.IsEnabledForDocuments(documentsArray.Select(e => e.Document));
            }

            // Without a data delegate the list is ignored and the plain IsEnabled decides.
            if (displayAction.ElementAction.IsEnabledForData == null)
            {
                return displayAction.ElementAction.IsEnabled();
            }
            else
            {
                var listedIdentifiers = new List<IIdentifier>();
                if (elementList != null)
                {
                    foreach (var element in elementList)
                    {
                        listedIdentifiers.Add(new CIdentifier(element.Identifier));
                    }
                }

                return displayAction.ElementAction.IsEnabledForData(listedIdentifiers);
            }
        }



    }


}
