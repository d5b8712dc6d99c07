/*
 * Submenu entry holding a custom location GUID, predefined location, insert order, display
 * definition, a list of nested positions, an enable handler, a click handler and a separator flag.
 * Constructors without a GUID throw for the CustomLoaded and CustomUnloaded locations, while
 * constructors with a GUID keep it only for those two and clear it otherwise. GetEnableState and
 * Click call the handlers when they are present.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace PrilaDex
{
    
    public sealed class SubMenuPosition : EightElementContainer<Guid, PredefinedMenuItemLocation, MenuItemInsertOrder, IMenuPosition, List<ISubMenuPosition>, ReturnEventHandler<bool>, NotifyEventHandler<Control>, bool>, ISubMenuPosition
    {
        /// <summary>
        /// Defaults to no separator.
        /// </summary>
        public SubMenuPosition(PredefinedMenuItemLocation location, MenuItemInsertOrder insertOrder, IMenuPosition position, ReturnEventHandler<bool> enableHandler, NotifyEventHandler<Control> clickHandler)
            : this(location, insertOrder, position, enableHandler, clickHandler,false)
        {
            
        }
        
        public SubMenuPosition(PredefinedMenuItemLocation location, MenuItemInsertOrder insertOrder, IMenuPosition position, ReturnEventHandler<bool> enableHandler, NotifyEventHandler<Control> clickHandler,bool positionRequiresSeparator)
            : base(Guid.Empty, location, insertOrder, position, new List<ISubMenuPosition>(), enableHandler, clickHandler, positionRequiresSeparator)
        {
            // The check runs after the base constructor has stored everything; either custom
            // location throws a plain Exception whose message reports an invalid submenu location
            // choice.
            if (location == PredefinedMenuItemLocation.CustomLoaded || location == PredefinedMenuItemLocation.CustomUnloaded)
            {
                throw new Exception("Nieprawidłowy wybór lokalizacji podmenu");
            }
        }

       

        /// <summary>
        /// Defaults to no separator.
        /// </summary>
        public SubMenuPosition(Guid customLocationIdentifier, PredefinedMenuItemLocation location, MenuItemInsertOrder insertOrder, IMenuPosition position, ReturnEventHandler<bool> enableHandler, NotifyEventHandler<Control> clickHandler)
            : this(customLocationIdentifier, location, insertOrder, position, enableHandler, clickHandler,false)
        { }

        public SubMenuPosition(Guid customLocationIdentifier,PredefinedMenuItemLocation location, MenuItemInsertOrder insertOrder, IMenuPosition position, ReturnEventHandler<bool> enableHandler, NotifyEventHandler<Control> clickHandler,bool positionRequiresSeparator)
            : base(customLocationIdentifier, location, insertOrder, position, new List<ISubMenuPosition>(), enableHandler, clickHandler,positionRequiresSeparator)
        {
            // A GUID given with a non-custom location is discarded, so CustomLocationIdentifier
            // then reads Guid.Empty; a custom location given Guid.Empty is accepted unchecked.
            if (location != PredefinedMenuItemLocation.CustomLoaded && location != PredefinedMenuItemLocation.CustomUnloaded)
            {
                Param1 = Guid.Empty;
            }
        }

        public Guid CustomLocationIdentifier
        {
            get { return Param1; }
        }

        public PredefinedMenuItemLocation Location
        {
            get { return Param2; }
        }

        public MenuItemInsertOrder Order
        {
            get { return Param3; }
        }

        public IMenuPosition Definition
        {
            get { return Param4; }
        }

        public IList<ISubMenuPosition> Positions
        {
            // Live list that starts empty; nested positions are added through it.
            get { return Param5; }
        }

        public bool RequireSeparator
        {
            get { return Param8; }
        }

        /// <summary>
        /// No enable handler means the entry is enabled; otherwise the handler's result decides.
        /// </summary>
        public bool GetEnableState()
        {
            if (Param6 == null) return true;
            else return Param6();
        }

        /// <summary>
        /// Without a click handler the click is ignored.
        /// </summary>
        public void Click(Control parentControl)
        {
            if (Param7 != null) Param7(parentControl);
        }
    }
}
