/*
 * Mutable tree-node descriptor holding a display name, an optional position string, an icon number
 * and a node id. Five constructor overloads cover combinations of these values. Anything not
 * passed keeps its default: null position, icon 0, node id -1. Every value can be reassigned
 * afterwards through its property.
 */
namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public class TreeNode
    {
        private string _name;
        private string _position;
        private int _icon;
        /// <summary>
        /// Starts at -1, and only the two overloads that take nodeId replace it.
        /// </summary>
        private int _nodeId = -1;

        public TreeNode(string name)
        {
            this._name = name;
            this._position = null;
            this._icon = 0;
        }

        /// <summary>
        /// For example, new TreeNode("a", 3) gives Position null, Icon 3 and NodeId -1.
        /// </summary>
        public TreeNode(string name, int icon)
        {
            this._name = name;
            this._position = null;
            this._icon = icon;
        }

        public TreeNode(string name, int icon, int nodeId)
        {
            this._name = name;
            this._position = null;
            this._icon = icon;
            this._nodeId = nodeId;
        }

        /// <summary>
        /// Position and icon are taken here, but the node id stays -1; use the next overload to set
        /// it.
        /// </summary>
        public TreeNode(string name, string position, int icon)
        {
            this._name = name;
            this._position = position;
            this._icon = icon;
        }

        public TreeNode(string name, string position, int icon, int nodeId)
        {
            this._name = name;
            this._position = position;
            this._icon = icon;
            this._nodeId = nodeId;
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public string Position
        {
            get { return this._position; }
            set { this._position = value; }
        }

        public int Icon
        {
            get { return this._icon; }
            set { this._icon = value; }
        }

        public int NodeId
        {
            get { return this._nodeId; }
            set { this._nodeId = value; }
        }
    }
}
