using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// A tree of filter groups: fixed groups with the filter sets given, and registered groups
    /// holding the user filters of an element type (read from UserFilterService each time the
    /// registered groups are refreshed). Choosing a filter raises FilterSelected; Current is the
    /// chosen filter set.
    /// </summary>
    public class FilterNavigation : UserControl
    {
        private sealed class Group
        {
            public string Name;
            public Guid Key;
            public IListedDetailedElementType ElementType;
            public List<IListedDetailedElementFeatureFilterSet> Sets = new List<IListedDetailedElementFeatureFilterSet>();
            public bool Registered;
        }

        private readonly TreeView _tree;
        private readonly List<Group> _groups = new List<Group>();
        private bool _filling;

        public FilterNavigation()
        {
            _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ShowRootLines = false };
            _tree.AfterSelect += Tree_AfterSelect;
            Controls.Add(_tree);
        }

        public event NotifyEventHandler FilterSelected;

        public IListedDetailedElementFeatureFilterSet Current
        {
            get { return _tree.SelectedNode != null ? _tree.SelectedNode.Tag as IListedDetailedElementFeatureFilterSet : null; }
        }

        /// <summary>Adds a fixed group (a group of the same name is replaced).</summary>
        public void AddNavigationGroup(string groupName, List<IListedDetailedElementFeatureFilterSet> sets)
        {
            _groups.RemoveAll(g => !g.Registered && g.Name == groupName);
            var group = new Group { Name = groupName, Key = Guid.NewGuid() };
            if (sets != null)
                group.Sets.AddRange(sets.Where(s => s != null));
            _groups.Add(group);
        }

        /// <summary>
        /// Registers (again) the group of user filters of the element type under the name; each
        /// registration gets a new key, the one RefreshRegisteredGroups gives the group's sets under.
        /// </summary>
        public Guid RegisterNavigationGroup(string groupName, IListedDetailedElementType elementType)
        {
            _groups.RemoveAll(g => g.Registered && g.Name == groupName);
            var group = new Group { Name = groupName, Key = Guid.NewGuid(), ElementType = elementType, Registered = true };
            _groups.Add(group);
            return group.Key;
        }

        /// <summary>Reads the user filters of every registered group and shows them; gives them by group key.</summary>
        public Dictionary<Guid, List<IListedDetailedElementFeatureFilterSet>> RefreshRegisteredGroups()
        {
            var result = new Dictionary<Guid, List<IListedDetailedElementFeatureFilterSet>>();
            foreach (var group in _groups.Where(g => g.Registered))
            {
                group.Sets.Clear();
                if (group.ElementType != null)
                {
                    List<IListedDetailedElementFeatureFilterSet> sets;
                    SCTUtility.Verify(global::PrilaDex.Tools.UserFilterService.GetUserFilters(out sets, group.ElementType));
                    if (sets != null)
                        group.Sets.AddRange(sets.Where(s => s != null));
                }
                result[group.Key] = group.ElementType != null ? new List<IListedDetailedElementFeatureFilterSet>(group.Sets) : null;
            }
            Perform();
            return result;
        }

        /// <summary>Shows the groups and their filters anew, keeping the chosen filter when it is still there.</summary>
        public void Perform()
        {
            Guid? selected = Current != null ? Current.Identifier : (Guid?)null;
            _filling = true;
            _tree.BeginUpdate();
            try
            {
                _tree.Nodes.Clear();
                foreach (var group in _groups)
                {
                    var groupNode = _tree.Nodes.Add(group.Name);
                    foreach (var set in group.Sets)
                    {
                        var node = groupNode.Nodes.Add(set.Name);
                        node.Tag = set;
                        if (selected.HasValue && set.Identifier == selected.Value)
                            _tree.SelectedNode = node;
                    }
                    groupNode.Expand();
                }
            }
            finally
            {
                _tree.EndUpdate();
                _filling = false;
            }
        }

        /// <summary>Drops every group.</summary>
        public void Reset()
        {
            _groups.Clear();
            _filling = true;
            try
            {
                _tree.Nodes.Clear();
            }
            finally
            {
                _filling = false;
            }
        }

        public void ClearSelection()
        {
            _filling = true;
            try
            {
                _tree.SelectedNode = null;
            }
            finally
            {
                _filling = false;
            }
        }

        /// <summary>Chooses the filter with the identifier in the group; false when it is not there.</summary>
        public bool SelectFilter(string groupName, Guid filterIdentifier)
        {
            return Select(groupName, s => s.Identifier == filterIdentifier);
        }

        /// <summary>Chooses the filter with the name in the group; false when it is not there.</summary>
        public bool SelectFilter(string groupName, string filterName)
        {
            return Select(groupName, s => s.Name == filterName);
        }

        private bool Select(string groupName, Func<IListedDetailedElementFeatureFilterSet, bool> match)
        {
            foreach (TreeNode groupNode in _tree.Nodes)
            {
                if (groupNode.Text != groupName)
                    continue;
                foreach (TreeNode node in groupNode.Nodes)
                {
                    var set = node.Tag as IListedDetailedElementFeatureFilterSet;
                    if (set != null && match(set))
                    {
                        _tree.SelectedNode = node;
                        return true;
                    }
                }
            }
            return false;
        }

        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_filling || !(e.Node.Tag is IListedDetailedElementFeatureFilterSet))
                return;
            var handler = FilterSelected;
            if (handler != null)
                handler();
        }
    }
}
