/*
 * Describes entries for a Windows Forms status strip and the layout of a panel showing them.
 * StatusItem carries a label, image, tooltip, id, position and an EventHandler, and its
 * constructors chain down to the five-argument one, which fills every default. The typed
 * subclasses differ only in which shared resource image their two- and three-argument constructors
 * pass to the base. StatusPanelSettings holds width, border sides, border style and text
 * alignment, plus a StatusItemID string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex {
    public class StatusItem {
        /// <summary>
        /// With no arguments, everything stays null except Position, which the full constructor
        /// sets to Right.
        /// </summary>
        public StatusItem()
            : this(null) {

        }
        public StatusItem(string label)
            : this(label, null) {
        }
        public StatusItem(string label, Image image)
            : this(label, image, null) {
        }
        public StatusItem(string label, Image image, string toolTip)
			: this(label,image,toolTip, null) {
		}
        /// <summary>
        /// Every shorter constructor ends here with null for each missing argument; Position is
        /// fixed to Right and CallBack to null, so callers set them afterwards.
        /// </summary>
        public StatusItem(string label, Image image, string toolTip, string id) {
            Label = label;
            this.Image = image;
            this.Tip = toolTip;
			this.ID = id;
            this.Position = Position.Right;
			this.CallBack=null;
        }
		/// <summary>
		/// Null unless the full constructor receives an id.
		/// </summary>
		public string ID {
			get; set;
		}
        public string Label {
            get; set;
        }
        public string Tip {
            get; set;
        }
        public Image Image {
            get; set;
        }
        public Position Position {
            get; set;
        }
		/// <summary>
		/// Left null by every constructor, so code reading it must allow for no handler.
		/// </summary>
		public EventHandler CallBack {
			get; set;
		}
    }
    /// <summary>
    /// Its two- and three-argument constructors attach the shared STATUS_ERROR resource image.
    /// </summary>
    public class StatusErrorItem : StatusItem {
        public StatusErrorItem()
            : this(null) {

        }
        public StatusErrorItem(string label)
            : base(label, null) {

        }
        /// <summary>
        /// Forwards with a null id, so the error image comes from the next constructor.
        /// </summary>
        public StatusErrorItem(string label, string toolTip) : this(label, toolTip, null)
        {
        }

        public StatusErrorItem(string label, string toolTip, string id) : base(label, Resources.PublicImageResource.STATUS_ERROR, toolTip, id)
        {
        }
    }

    /// <summary>
    /// Its two- and three-argument constructors attach the STATUS_INFO image.
    /// </summary>
    public class StatusInfoItem : StatusItem {
        public StatusInfoItem()
            : this(null) {

        }
        public StatusInfoItem(string label)
            : base(label, null) {

        }
        public StatusInfoItem(string label, string toolTip) : this(label, toolTip, null)
        {
        }

        public StatusInfoItem(string label, string toolTip, string id) : base(label, Resources.PublicImageResource.STATUS_INFO, toolTip, id)
        {
        }
    }

    /// <summary>
    /// Its two- and three-argument constructors attach the STATUS_WAIT image.
    /// </summary>
    public class StatusWaitItem : StatusItem {
        public StatusWaitItem()
            : this(null) {

        }
        public StatusWaitItem(string label)
            : base(label, null) {

        }
        public StatusWaitItem(string label, string toolTip) : this(label, toolTip, null)
        {
        }

        public StatusWaitItem(string label, string toolTip, string id) : base(label, Resources.PublicImageResource.STATUS_WAIT, toolTip, id)
        {
        }
    }

    /// <summary>
    /// Its two- and three-argument constructors attach the STATUS_WORK image.
    /// </summary>
    public class StatusWorkItem : StatusItem {
        public StatusWorkItem()
            : this(null) {

        }
        public StatusWorkItem(string label)
            : base(label, null) {

        }
        public StatusWorkItem(string label, string toolTip) : this(label, toolTip, null)
        {
        }

        public StatusWorkItem(string label, string toolTip, string id) : base(label, Resources.PublicImageResource.STATUS_WORK, toolTip, id)
        {
        }
    }

    /// <summary>
    /// Its two- and three-argument constructors attach the STATUS_WARNING image.
    /// </summary>
    public class StatusWarningItem : StatusItem {
        public StatusWarningItem()
            : this(null) {

        }
        public StatusWarningItem(string label)
            : base(label, null) {

        }
        public StatusWarningItem(string label, string toolTip) : this(label, toolTip, null)
        {
        }

        public StatusWarningItem(string label, string toolTip, string id) : base(label, Resources.PublicImageResource.STATUS_WARNING, toolTip, id)
        {
        }
    }

    public class StatusPanelSettings {
        /// <summary>
        /// Width-only form, with BorderSides None so no border sides are drawn.
        /// </summary>
        public StatusPanelSettings(int width)
            : this(width, ToolStripStatusLabelBorderSides.None) {
        }
        /// <summary>
        /// BorderStyle starts Flat and TextAlign MiddleCenter; Width is stored as given, with no
        /// range check.
        /// </summary>
        public StatusPanelSettings(int width, ToolStripStatusLabelBorderSides borderSides) {
            Width = width;
            BorderSides = borderSides;
            BorderStyle = Border3DStyle.Flat;
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }
        public int Width {
            get;
            set;
        }
        public Border3DStyle BorderStyle {
            get;
            set;
        }
        public System.Drawing.ContentAlignment TextAlign {
            get;
            set;
        }
        public ToolStripStatusLabelBorderSides BorderSides {
            get;
            set;
        }
		/// <summary>
		/// Neither constructor sets it, so it stays null until assigned.
		/// </summary>
		public string StatusItemID {
			get; set;
		}
    }

}
