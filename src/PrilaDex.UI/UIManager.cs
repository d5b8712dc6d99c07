using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.Defs;

namespace PrilaDex.UI
{
    /// <summary>
    /// The navigation of the WinForms UI: the navigation groups the modules register (in order), the
    /// group active now, and moving to a point (element type + filters) inside a group. The window
    /// hosting the groups follows NavigationGroupRegistered and ActiveGroupChanged.
    /// </summary>
    public static class UIManager
    {
        private static readonly List<INavigationGroup> _groups = new List<INavigationGroup>();
        private static INavigationGroup _activeGroup;

        public static event NotifyEventHandler<INavigationGroup> NavigationGroupRegistered;

        public static event NotifyEventHandler<INavigationGroup> ActiveGroupChanged;

        public static IEnumerable<INavigationGroup> NavigationGroups
        {
            get { return _groups.AsReadOnly(); }
        }

        public static INavigationGroup ActiveGroup
        {
            get { return _activeGroup; }
        }

        /// <summary>Starts the navigation anew: no groups, none active.</summary>
        public static IResult Initialize()
        {
            CResult result = new CResult("UIManager.Initialize");
            _groups.Clear();
            _activeGroup = null;
            return result;
        }

        public static INavigationGroup GetNavigationGroup(Guid identifier)
        {
            return _groups.FirstOrDefault(g => g.Identifier == identifier);
        }

        /// <summary>Adds a group; a group already registered under the same identifier is an error.</summary>
        public static IResult RegisterNavigationGroup(INavigationGroup group)
        {
            CResult result = new CResult("UIManager.RegisterNavigationGroup");
            try
            {
                if (group == null)
                    throw new ArgumentNullException("group");
                if (GetNavigationGroup(group.Identifier) != null)
                    throw new InvalidOperationException(string.Format("Navigation group {0} ({1}) is already registered.", group.Name, group.Identifier));
                _groups.Add(group);
                var handler = NavigationGroupRegistered;
                if (handler != null)
                    handler(group);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Makes the group active and moves it to the element with the given filters; the label
        /// extension names that point (e.g. a home page tile's subset).
        /// </summary>
        public static IResult SetNavigationPoint(Guid navigationGroupIdentifier, Guid navigationElementIdentifier, string navigationLabelExtension,
            List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult result = new CResult("UIManager.SetNavigationPoint");
            try
            {
                INavigationGroup group = GetNavigationGroup(navigationGroupIdentifier);
                if (group == null)
                    throw new InvalidOperationException(string.Format("Navigation group {0} is not registered.", navigationGroupIdentifier));

                if (!ReferenceEquals(_activeGroup, group))
                {
                    _activeGroup = group;
                    var handler = ActiveGroupChanged;
                    if (handler != null)
                        handler(group);
                }
                result.Add(group.SetNavigationPoint(navigationElementIdentifier, navigationLabelExtension, filters));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }
}
