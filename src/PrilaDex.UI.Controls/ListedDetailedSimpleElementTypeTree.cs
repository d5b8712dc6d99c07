/*
 * Builds a tree of navigation elements and a document navigator that puts that tree above a filter
 * navigation. AddElements makes one node per element and indexes the nodes by child identifier. It
 * then hangs each node under the node of its parent identifier, or at the root. While it runs,
 * _filling silences the selection handlers. Every later selection passes BeforeSelect, where
 * Selecting subscribers may cancel it, and then AfterSelect, which loads the element's connected
 * type if missing and raises Selected. DocumentsWithFilters turns a failed SelectElement into an
 * error in its result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Interfaces;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// A tree of navigation elements by their text and image, an element under the one whose child
    /// identifier is its parent identifier. Choosing an element asks Selecting first (which can
    /// refuse the change), loads the element's type and raises Selected; Current is the chosen
    /// element's type and CurrentFilter its filter.
    /// </summary>
    public class ListedDetailedSimpleElementTypeTree : UserControl
    {
        private readonly TreeView _tree;
        private readonly ImageList _images = new ImageList();
        /// <summary>
        /// True only while AddElements adds nodes, so selection events raised by filling the tree
        /// reach neither Selecting nor Selected.
        /// </summary>
        private bool _filling;

        public ListedDetailedSimpleElementTypeTree()
        {
            // HideSelection off keeps the chosen node highlighted when focus leaves the tree; node
            // images index into _images.
            _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ImageList = _images };
            _tree.BeforeSelect += Tree_BeforeSelect;
            _tree.AfterSelect += Tree_AfterSelect;
            Controls.Add(_tree);
        }

        public event NotifyEventHandler<CancelEventArgs> Selecting;

        public event NotifyEventHandler Selected;

        public INavigationSimpleElement CurrentElement
        {
            get { return _tree.SelectedNode != null ? _tree.SelectedNode.Tag as INavigationSimpleElement : null; }
        }

        public IListedDetailedElementType Current
        {
            get { return CurrentElement != null ? CurrentElement.ConnectedType : null; }
        }

        public IListedDetailedElementFeatureFilterSet CurrentFilter
        {
            get { return CurrentElement != null ? CurrentElement.Filter : null; }
        }

        /// <summary>Adds the elements to the tree, each under its parent when the parent is listed.</summary>
        public void AddElements(IEnumerable<INavigationSimpleElement> elements)
        {
            if (elements == null)
                return;
            // Null entries are dropped once here, so neither pass below needs a null check.
            var list = elements.Where(e => e != null).ToList();
            // Local to one call, so a parent added by an earlier AddElements call is not found,
            // and such children become roots.
            var nodes = new Dictionary<Guid, TreeNode>();
            _filling = true;
            _tree.BeginUpdate();
            try
            {
                foreach (var element in list)
                {
                    var node = new TreeNode(element.Text) { Tag = element };
                    if (element.Image != null)
                    {
                        // Every image is appended, even one already present, so the index is
                        // simply the last position in the list.
                        _images.Images.Add(element.Image);
                        node.ImageIndex = node.SelectedImageIndex = _images.Images.Count - 1;
                    }
                    // When two elements share a child identifier, the first one wins the key.
                    if (!nodes.ContainsKey(element.ChildIdentifier))
                        nodes.Add(element.ChildIdentifier, node);
                }
                foreach (var element in list)
                {
                    // Finds this element's node by reference on its Tag, scanning the indexed
                    // nodes for each element.
                    TreeNode node = nodes.Values.First(n => n.Tag == element);
                    TreeNode parent;
                    // An element is a root when its parent identifier equals its own child
                    // identifier or names no element in this batch. Example: A(child 1, parent 1)
                    // and B(child 2, parent 1) give root A with B under it.
                    if (element.ParentIdentifier != element.ChildIdentifier && nodes.TryGetValue(element.ParentIdentifier, out parent) && parent != node)
                        parent.Nodes.Add(node);
                    else
                        _tree.Nodes.Add(node);
                }
                _tree.ExpandAll();
            }
            finally
            {
                // Runs even if building a node throws, so the tree redraws and later selections
                // raise events again.
                _tree.EndUpdate();
                _filling = false;
            }
        }

        /// <summary>Chooses the element with the child identifier; false when it is not in the tree.</summary>
        public bool SelectElement(Guid childIdentifier)
        {
            TreeNode node = Find(_tree.Nodes, childIdentifier);
            if (node == null)
                return false;
            // Setting SelectedNode goes through BeforeSelect, where a Selecting subscriber may
            // cancel; the comparison below then returns false.
            _tree.SelectedNode = node;
            return _tree.SelectedNode == node;
        }

        /// <summary>
        /// Depth-first, pre-order: a node is checked before its children, and earlier siblings
        /// before later ones; the first match wins.
        /// </summary>
        private static TreeNode Find(TreeNodeCollection nodes, Guid childIdentifier)
        {
            foreach (TreeNode node in nodes)
            {
                var element = node.Tag as INavigationSimpleElement;
                if (element != null && element.ChildIdentifier == childIdentifier)
                    return node;
                TreeNode found = Find(node.Nodes, childIdentifier);
                if (found != null)
                    return found;
            }
            return null;
        }

        private void Tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (_filling)
                return;
            // The delegate is copied to a local so that a subscriber removed in between cannot
            // make the call a null call.
            var handler = Selecting;
            if (handler == null)
                return;
            var args = new CancelEventArgs();
            // Cancel starts false, so the selection proceeds unless some subscriber sets it.
            handler(args);
            e.Cancel = args.Cancel;
        }

        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_filling)
                return;
            var element = e.Node.Tag as INavigationSimpleElement;
            if (element == null)
                return;
            // Loaded only on first selection, so Current is filled before Selected subscribers
            // read it.
            if (element.ConnectedType == null)
                element.LoadConnectedType();
            var handler = Selected;
            if (handler != null)
                handler();
        }
    }

    /// <summary>
    /// The navigation of documents: the tree of document types above, the tree of filters below.
    /// </summary>
    public class DocumentsWithFilters : UserControl
    {
        public DocumentsWithFilters()
        {
            // Horizontal orientation puts Panel1, the types tree, above Panel2, the filters.
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            ListedDetailedElementTree = new ListedDetailedSimpleElementTypeTree { Dock = DockStyle.Fill };
            FiltersNavigation = new FilterNavigation { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(ListedDetailedElementTree);
            split.Panel2.Controls.Add(FiltersNavigation);
            Controls.Add(split);
        }

        public ListedDetailedSimpleElementTypeTree ListedDetailedElementTree { get; private set; }

        public FilterNavigation FiltersNavigation { get; private set; }

        /// <summary>Chooses the document type element with the identifier in the types tree.</summary>
        public Symfonia.Common.Defs.IResult SetLDETNavigationPoint(Guid elementIdentifier)
        {
            var result = new Symfonia.Common.Defs.CResult("DocumentsWithFilters.SetLDETNavigationPoint");
            // False covers both an identifier missing from the tree and a selection cancelled by
            // Selecting.
            if (!ListedDetailedElementTree.SelectElement(elementIdentifier))
                result.Add(new InvalidOperationException(string.Format("Brak elementu nawigacji {0}.", elementIdentifier)));
            return result;
        }
    }
}
