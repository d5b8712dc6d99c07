/*
 * Holds the fixed identity, name, help keyword and images of a navigation group. It routes list,
 * type and refresh requests to whatever element the derived class reports as CurrentElement,
 * giving null or doing nothing when no element is chosen. Derived classes supply the control, the
 * element handling and the navigation. Before changing the chosen element they call OnSelecting,
 * which lets Selecting subscribers cancel, and after the change they call OnSelected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.UI
{
    /// <summary>
    /// What the navigation groups of this layer share: identity, name, help keyword, images, the
    /// Selecting/Selected events the host follows, and the element chosen now.
    /// </summary>
    public abstract class NavigationGroupBase : INavigationGroup
    {
        private readonly Guid _identifier;
        private readonly string _name;
        private readonly string _helpKeyWord;
        private readonly Image _image;
        private readonly Image _smallImage;

        protected NavigationGroupBase(Guid identifier, string name, string helpKeyWord, Image image, Image smallImage)
        {
            _identifier = identifier;
            _name = name;
            _helpKeyWord = helpKeyWord;
            _image = image;
            _smallImage = smallImage;
        }

        public Guid Identifier
        {
            get { return _identifier; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string HelpKeyWord
        {
            get { return _helpKeyWord; }
        }

        public Image NavigationImage
        {
            get { return _image; }
        }

        public Image SmallNavigationImage
        {
            get { return _smallImage; }
        }

        /// <summary>
        /// Null unless a derived group overrides it.
        /// </summary>
        public virtual ApplicationFuncionality? Functionality
        {
            get { return null; }
        }

        public abstract Control NavigationControl { get; }

        public event NotifyEventHandler Selected;

        public event NotifyEventHandler<CancelEventArgs> Selecting;

        /// <summary>The element chosen now, or null.</summary>
        protected abstract INavigationElement CurrentElement { get; }

        public virtual Control ProvideListControl()
        {
            // CurrentElement is read twice here, once for the check and once for the call, so the
            // derived getter is expected to return the same element on both reads.
            return CurrentElement != null ? CurrentElement.ListControl : null;
        }

        public virtual IListedDetailedElementType ProvideElementType()
        {
            return CurrentElement != null ? CurrentElement.ConnectedType : null;
        }

        public abstract void AddElement(INavigationElement element);

        public virtual void Refresh()
        {
            if (CurrentElement != null)
                CurrentElement.Refresh();
        }

        public abstract IResult SetNavigationPoint(Guid navigationElementIdentifier, string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters);

        public abstract void FinishInitialization();

        /// <summary>Asks the host whether the choice may change; false when it refuses.</summary>
        protected bool OnSelecting()
        {
            // Copying the delegate first means the null check and the call use the same invocation
            // list, even if a subscriber detaches in between.
            var handler = Selecting;
            if (handler == null)
                return true;
            var args = new CancelEventArgs();
            // Every subscriber gets the same args, so the last value of Cancel decides. For
            // example, if the first subscriber sets Cancel to true and the second leaves it, the
            // method returns false and the choice stays.
            handler(args);
            return !args.Cancel;
        }

        protected void OnSelected()
        {
            var handler = Selected;
            if (handler != null)
                handler();
        }
    }
}
