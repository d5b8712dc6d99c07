using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.UI.Presentation
{
    /// <summary>
    /// Styles controls by element kind from the presentation of the running application line (the
    /// IControlPresentation its plugin carries, set here by the plugin at start). Without a
    /// presentation, or without a definition for a kind, a control keeps its own look.
    /// </summary>
    public static class ControlPresentationManager
    {
        public static IControlPresentation Presentation { get; set; }

        /// <summary>Applies the definition of the kind: background (solid colour, or image when the style
        /// is image and an image is given), foreground colour and font.</summary>
        public static void PerformSimplePresentation(Control control, SpecificAppElementKind elementKind)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            IControlPresentation presentation = Presentation;
            if (presentation == null)
                return;
            IControlPresentationDefinition definition = presentation.GetDefinition(elementKind);
            if (definition == null)
                return;

            if (definition.BackgroundStyle == SpecificAppElementBackgroundStyle.image && definition.BackgroundImage != null)
            {
                control.BackgroundImage = definition.BackgroundImage;
                control.BackgroundImageLayout = definition.BackgroundImageLayout;
            }
            else if (!definition.BackgroundColor.IsEmpty)
            {
                control.BackgroundImage = null;
                control.BackColor = definition.BackgroundColor;
            }
            if (!definition.ForegroundColor.IsEmpty)
                control.ForeColor = definition.ForegroundColor;
            if (definition.ForegroundFont != null)
                control.Font = definition.ForegroundFont;
        }

        /// <summary>Applies the definition of a plain control (SpecificAppElementKind.Control).</summary>
        public static void PerformSimplePresentation(Control control)
        {
            PerformSimplePresentation(control, SpecificAppElementKind.Control);
        }
    }
}
