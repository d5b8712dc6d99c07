/*
 * Describes a form operation shown as a button, adding its caption, icon, placement, look,
 * shortcut and its own UI metadata to a UIDataOperation. Both constructors end in the full one,
 * which passes the theme to the base as the operation's categories. Merge combines two
 * declarations of the same operation: the base part is merged first, then the empty button fields
 * are filled from the other.
 */
namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>An operation offered on the form as a button: caption, icon, where it is placed and how it looks.</summary>
    public class UIDataOperationExt : UIDataOperation
    {
        /// <summary>
        /// Takes theme names as trailing arguments and leaves the button location and every later
        /// field null.
        /// </summary>
        public UIDataOperationExt(string dataXPath, string name, string caption, string icon, string destinationXPath, params string[] theme)
            : this(dataXPath, name, caption, icon, destinationXPath, theme, null)
        {
        }

        public UIDataOperationExt(string dataXPath, string name, string caption = null, string icon = null, string destinationXPath = null,
            string[] theme = null, string buttonLocation = null, string shortcut = null, string text = null,
            string uiMetadataName = null, string uiMetadataXml = null)
            : base(dataXPath, name, theme ?? new string[0])
        {
            Caption = caption;
            Icon = icon;
            DestinationXPath = destinationXPath;
            ButtonLocation = buttonLocation;
            Shortcut = shortcut;
            Text = text;
            UIMetadataName = uiMetadataName;
            UIMetadataXml = uiMetadataXml;
        }

        public string Caption { get; set; }

        /// <summary>Fills what this declaration leaves empty from another declaration of the same operation.</summary>
        public override void Merge(DataOperation other)
        {
            base.Merge(other);
            // The button fields are filled only when the other operation is also a
            // UIDataOperationExt; a plain DataOperation only takes part in the base merge.
            if (other is UIDataOperationExt ui)
            {
                Caption = Caption ?? ui.Caption;
                // Icon is also replaced when it is an empty string, while a Caption of "" is kept.
                // ButtonLocation, Shortcut, Text, the UI metadata fields and DisplayOrder are not
                // taken from the other.
                Icon = string.IsNullOrEmpty(Icon) ? ui.Icon : Icon;
                DestinationXPath = DestinationXPath ?? ui.DestinationXPath;
                Style = Style ?? ui.Style;
            }
        }

        public string Icon { get; set; }

        public string DestinationXPath { get; set; }

        public string ButtonLocation { get; set; }

        public string Shortcut { get; set; }

        public string Text { get; set; }

        public string UIMetadataName { get; set; }

        public string UIMetadataXml { get; set; }

        public string Style { get; set; }

        public int DisplayOrder { get; set; }
    }
}
