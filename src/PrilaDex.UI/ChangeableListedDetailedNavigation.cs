/*
 * Shows two lists of navigation elements, fixed and changeable, as one TreeView that Fill rebuilds
 * from scratch whenever either list changes. Perform clears the changeable list, lets the refill
 * handler add elements back through AddChangeableElement (each call rebuilding the tree), then
 * rebuilds once more. During a rebuild the _filling flag keeps the select handlers from reaching
 * OnSelecting and OnSelected, so restoring the earlier choice is silent. A choice made by the
 * user, or by SetNavigationPoint, asks OnSelecting first and may be cancelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Interfaces;
using Symfonia.Common.Defs;

namespace PrilaDex.UI
{
    /// <summary>
    /// A navigation group of fixed elements and of changeable ones that the refill handler adds
    /// (AddChangeableElement) each time Perform runs; the elements stand in a tree, each under the
    /// element whose child identifier is its parent identifier, and the chosen one gives the list.
    /// </summary>
    public class ChangeableListedDetailedNavigation : NavigationGroupBase
    {
        /// <summary>
        /// May be null; Perform then only drops the changeable elements.
        /// </summary>
        private readonly NotifyEventHandler _refill;
        private readonly List<INavigationElement> _fixed = new List<INavigationElement>();
        private readonly List<INavigationElement> _changeable = new List<INavigationElement>();
        private readonly TreeView _tree;
        /// <summary>
        /// True only while Fill runs, and reset in its finally block even when the rebuild throws.
        /// </summary>
        private bool _filling;

        public ChangeableListedDetailedNavigation(Guid identifier, string name, string helpKeyWord, Image image, Image smallImage, NotifyEventHandler refill)
            : base(identifier, name, helpKeyWord, image, smallImage)
        {
            _refill = refill;
            _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            // With _filling false, a false from OnSelecting cancels the choice, so the earlier
            // node stays selected; during Fill the veto is skipped, so restoring the earlier
            // choice cannot be refused.
            _tree.BeforeSelect += (s, e) => { if (!_filling && !OnSelecting()) e.Cancel = true; };
            _tree.AfterSelect += (s, e) =>
            {
                if (_filling)
                    return;
                OnSelected();
            };
        }

        public override Control NavigationControl
        {
            get { return _tree; }
        }

        /// <summary>
        /// Fixed elements come first; this is the order in which Fill makes nodes and in which root
        /// nodes appear.
        /// </summary>
        public IEnumerable<INavigationElement> Elements
        {
            get { return _fixed.Concat(_changeable); }
        }

        protected override INavigationElement CurrentElement
        {
            get { return _tree.SelectedNode != null ? _tree.SelectedNode.Tag as INavigationElement : null; }
        }

        public override void AddElement(INavigationElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            HideList(element);
            _fixed.Add(element);
            Fill();
        }

        /// <summary>Adds an element that the next Perform drops and the refill handler adds again.</summary>
        public void AddChangeableElement(INavigationElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            HideList(element);
            _changeable.Add(element);
            Fill();
        }

        /// <summary>Drops the changeable elements and runs the refill handler to add them anew.</summary>
        public void Perform()
        {
            // Anything the refill handler does not add again is gone after this call, including
            // changeable elements added outside the handler.
            _changeable.Clear();
            if (_refill != null)
                _refill();
            // Also covers a handler that adds nothing, whose AddChangeableElement calls would
            // otherwise be the only rebuilds.
            Fill();
        }

        public override void FinishInitialization()
        {
            Perform();
        }

        public override IResult SetNavigationPoint(Guid navigationElementIdentifier, string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            var result = new CResult("ChangeableListedDetailedNavigation.SetNavigationPoint");
            try
            {
                // Depth-first search of the whole tree; when two elements share a child
                // identifier, the first one met is used.
                TreeNode node = Find(_tree.Nodes, navigationElementIdentifier);
                if (node == null)
                    throw new InvalidOperationException(string.Format("Brak elementu nawigacji {0} w grupie {1}.", navigationElementIdentifier, Name));
                // Assigned outside Fill, so the select handlers run OnSelecting and OnSelected as
                // for a user's choice.
                _tree.SelectedNode = node;
                ((INavigationElement)node.Tag).SetNavigationPoint(navigationLabelExtension, filters);
            }
            catch (Exception ex)
            {
                // Failures, including a missing element, come back inside the result instead of
                // being thrown.
                result.Add(ex);
            }
            return result;
        }

        private static void HideList(INavigationElement element)
        {
            if (element.ListControl != null)
                element.ListControl.Visible = false;
        }

        private static string TextOf(INavigationElement element)
        {
            var simple = element as INavigationSimpleElement;
            if (simple != null && !string.IsNullOrEmpty(simple.Text))
                return simple.Text;
            return element.ConnectedType != null ? element.ConnectedType.Name : element.ChildIdentifier.ToString();
        }

        /// <summary>Shows the elements in the tree again, keeping the chosen one when it is still there.</summary>
        private void Fill()
        {
            // Selection is remembered by child identifier, because the old TreeNode objects are
            // discarded and new ones built.
            Guid? selected = CurrentElement != null ? CurrentElement.ChildIdentifier : (Guid?)null;
            _filling = true;
            _tree.BeginUpdate();
            try
            {
                _tree.Nodes.Clear();
                var nodes = new List<KeyValuePair<INavigationElement, TreeNode>>();
                foreach (var element in Elements)
                    nodes.Add(new KeyValuePair<INavigationElement, TreeNode>(element, new TreeNode(TextOf(element)) { Tag = element }));
                foreach (var pair in nodes)
                {
                    // All nodes exist before this loop, so a child may come before its parent in
                    // Elements. Example: A has child X and parent Guid.Empty, B has parent X, so B
                    // goes under A; an element whose parent identifier matches no element becomes
                    // a root.
                    var parent = nodes.FirstOrDefault(p => p.Key != pair.Key && p.Key.ChildIdentifier == pair.Key.ParentIdentifier && pair.Key.ParentIdentifier != Guid.Empty);
                    if (parent.Value != null)
                        parent.Value.Nodes.Add(pair.Value);
                    else
                        _tree.Nodes.Add(pair.Value);
                }
                _tree.ExpandAll();
                if (selected.HasValue)
                    _tree.SelectedNode = Find(_tree.Nodes, selected.Value);
            }
            finally
            {
                _tree.EndUpdate();
                _filling = false;
            }
        }

        /// <summary>
        /// Checks each node before its children, so a parent is preferred over a descendant with
        /// the same identifier.
        /// </summary>
        private static TreeNode Find(TreeNodeCollection nodes, Guid childIdentifier)
        {
            foreach (TreeNode node in nodes)
            {
                var element = node.Tag as INavigationElement;
                if (element != null && element.ChildIdentifier == childIdentifier)
                    return node;
                TreeNode found = Find(node.Nodes, childIdentifier);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
