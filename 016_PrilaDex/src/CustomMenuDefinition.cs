/*
 * Definition of a custom menu: an identifier, a predefined location and a new ToolStripMenuItem
 * made from the given text, stored in the three-slot container and exposed as IMenuDefinition.
 */
using System;

using System.Windows.Forms;

namespace PrilaDex
{
    public class CustomMenuDefinition : ThreeElementContainer<Guid, PredefinedMenuLocation, ToolStripMenuItem>, IMenuDefinition
    {
        public CustomMenuDefinition(Guid identifier, PredefinedMenuLocation location, string menuItemText) 
            : base(identifier, location, new ToolStripMenuItem(menuItemText)) { }
        #region IMenuDefinition Members

        public Guid Identifier { get { return this.Param1; } }
        public PredefinedMenuLocation Location { get { return this.Param2; } }
        public ToolStripMenuItem Menu { get { return this.Param3; } }
        #endregion

      
    }
}
