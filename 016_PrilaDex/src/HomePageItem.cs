/*
 * A single home page entry with a title, a visibility flag, an optional custom control and an
 * optional handler that produces variable text. Selecting the entry raises ItemSelected.
 */
using System.Windows.Forms;

namespace PrilaDex
{
    public class HomePageItem : IHomePageItem
    {
        private string _title;
        private bool _visible;
        private Control _custom;
        private ReturnEventHandler<string> _variable;

        /// <summary>
        /// The short form makes a visible item with no custom control.
        /// </summary>
        public HomePageItem(string title, ReturnEventHandler<string> variableInfoHandler) : this(title, true, null, variableInfoHandler) { }
        public HomePageItem(string title, bool visible, Control customControl, ReturnEventHandler<string> variableInfoHandler)
        {
            _title = title;
            _visible = visible;
            _custom = customControl;
            _variable = variableInfoHandler;
        }

        #region IHomePageItem Members
            public string Title { get { return _title; } }
            /// <summary>
            /// Callers can check this before calling GetVariableInfo, which returns null when no
            /// handler was given.
            /// </summary>
            public bool UsingVariableInfo { get { return _variable != null; } }
            public bool Visible { get { return _visible; } }
            public Control CustomControl { get { return _custom;  } }

            public event NotifyEventHandler ItemSelected;
            /// <summary>
            /// Does nothing when ItemSelected has no subscribers.
            /// </summary>
            public void PerformSelection() { if (this.ItemSelected != null) this.ItemSelected(); }
            public string GetVariableInfo() { return  _variable == null ? null : _variable(); }
        #endregion
    }
}
