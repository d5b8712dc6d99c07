using System.Linq;
using DevExpress.Utils.Svg;

namespace PrilaDex.Manufacturing.Resources
{
    /// <summary>Pictures of the manufacturing buttons kept in the assembly as "&lt;ButtonID&gt;.svg" resources.</summary>
    public static class Images
    {
        /// <summary>The button's SVG picture; null when the assembly keeps none for it.</summary>
        public static SvgImage GetSVGImage(ButtonID id)
        {
            var assembly = typeof(Images).Assembly;
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => n == id + ".svg" || n.EndsWith("." + id + ".svg"));
            if (name == null)
                return null;
            using (var stream = assembly.GetManifestResourceStream(name))
                return new SvgImage(stream);
        }
    }
}
