/*
 * Top-level menu entry: a location GUID, a predefined location, its display definition and a
 * mutable list of submenu positions.
 */
using System;
using System.Collections.Generic;


namespace PrilaDex
{
    public sealed class MainMenuPosition : FourElementContainer<Guid, PredefinedMenuLocation, IMenuPosition, List<ISubMenuPosition>>, IMainMenuPosition
    {
        public MainMenuPosition(Guid locationIdentifier, PredefinedMenuLocation location, IMenuPosition position, IEnumerable<ISubMenuPosition> childElements)
            : base(locationIdentifier, location, position, new List<ISubMenuPosition>())
        {
            if (childElements != null) Param4.AddRange(childElements);
        }

        public Guid LocationIdentifier
        {
            get { return Param1; }
        }

        public PredefinedMenuLocation Location
        {
            get { return Param2; }
        }

        public IMenuPosition Definition
        {
            get { return Param3; }
        }

        /// <summary>
        /// Returns the live list, so submenu positions can be added after construction.
        /// </summary>
        public IList<ISubMenuPosition> Positions
        {
            get { return Param4; }
        }
    }
}
