/*
 * Keeps one fixed, in-memory table of product tags and hands it out through GetTags. The table is
 * built once, when the type is first used, and is never rebuilt or reloaded. Both tag converters
 * call GetTags while being constructed, then search the result by Id or by Text. Each tag pairs a
 * code and display text with a name, a tooltip and a start and end color. There are thirty-seven
 * tags: Id 0 with blank Text, Ids 65 to 90 for letters A to Z, and Ids 91 to 100 for digits 0 to
 * 9.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace PrilaDex.Handel.Core.Interfaces.Converters.Products
{
    /// <summary>
    /// Only static members exist, so an instance made with new TagService() carries no data.
    /// Callers reach the table through TagService.GetTags, as both converters do. Nothing in this
    /// class adds, removes or edits a tag after the list is built.
    /// </summary>
    public class TagService
    {
        private static List<Tag> tags = new List<Tag>()
                                             {
                                                 new Tag() { Id = (short)0, Name = ".pusty", Text = "", ToolTip = "", StartColor = new Color() { R = 255, G = 255, B = 255 }, EndColor = new Color() { R = 255, G = 255, B = 255 }},
                                                 new Tag() { Id = (short)65, Name = "znacznik A", Text = "A", ToolTip = "znacznik A", StartColor = Colors.DarkGoldenrod, EndColor = Colors.Orange },
                                                 new Tag() { Id = (short)66, Name = "znacznik B", Text = "B", ToolTip = "znacznik B", StartColor = Colors.DarkMagenta, EndColor = Colors.DeepPink },
                                                 new Tag() { Id = (short)67, Name = "znacznik C", Text = "C", ToolTip = "znacznik C", StartColor = Colors.DeepSkyBlue, EndColor = Colors.Aqua },
                                                 new Tag() { Id = (short)68, Name = "znacznik D", Text = "D", ToolTip = "znacznik D", StartColor = Colors.MediumTurquoise, EndColor = Colors.MediumSpringGreen },
                                                 new Tag() { Id = (short)69, Name = "znacznik E", Text = "E", ToolTip = "znacznik E", StartColor = Colors.YellowGreen, EndColor = Colors.Yellow },
                                                 new Tag() { Id = (short)70, Name = "znacznik F", Text = "F", ToolTip = "znacznik F", StartColor = Colors.Brown, EndColor = Colors.Chocolate },
                                                 new Tag() { Id = (short)71, Name = "znacznik G", Text = "G", ToolTip = "znacznik G", StartColor = Colors.DarkSlateBlue, EndColor = Colors.DarkMagenta },
                                                 new Tag() { Id = (short)72, Name = "znacznik H", Text = "H", ToolTip = "znacznik H", StartColor = Colors.MediumSpringGreen, EndColor = Colors.LightGreen },
                                                 new Tag() { Id = (short)73, Name = "znacznik I", Text = "I", ToolTip = "znacznik I", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)74, Name = "znacznik J", Text = "J", ToolTip = "znacznik J", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)75, Name = "znacznik K", Text = "K", ToolTip = "znacznik K", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)76, Name = "znacznik L", Text = "L", ToolTip = "znacznik L", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)77, Name = "znacznik M", Text = "M", ToolTip = "znacznik M", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)78, Name = "znacznik N", Text = "N", ToolTip = "znacznik N", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)79, Name = "znacznik O", Text = "O", ToolTip = "znacznik O", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)80, Name = "znacznik P", Text = "P", ToolTip = "znacznik P", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)81, Name = "znacznik Q", Text = "Q", ToolTip = "znacznik Q", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)82, Name = "znacznik R", Text = "R", ToolTip = "znacznik R", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)83, Name = "znacznik S", Text = "S", ToolTip = "znacznik S", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)84, Name = "znacznik T", Text = "T", ToolTip = "znacznik T", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)85, Name = "znacznik U", Text = "U", ToolTip = "znacznik U", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)86, Name = "znacznik V", Text = "V", ToolTip = "znacznik V", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)87, Name = "znacznik W", Text = "W", ToolTip = "znacznik W", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)88, Name = "znacznik X", Text = "X", ToolTip = "znacznik X", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)89, Name = "znacznik Y", Text = "Y", ToolTip = "znacznik Y", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = (short)90, Name = "znacznik Z", Text = "Z", ToolTip = "znacznik Z", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 91, Name = "znacznik 0", Text = "0", ToolTip = "znacznik 0", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 92, Name = "znacznik 1", Text = "1", ToolTip = "znacznik 1", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 93, Name = "znacznik 2", Text = "2", ToolTip = "znacznik 2", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 94, Name = "znacznik 3", Text = "3", ToolTip = "znacznik 3", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 95, Name = "znacznik 4", Text = "4", ToolTip = "znacznik 4", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 96, Name = "znacznik 5", Text = "5", ToolTip = "znacznik 5", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 97, Name = "znacznik 6", Text = "6", ToolTip = "znacznik 6", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 98, Name = "znacznik 7", Text = "7", ToolTip = "znacznik 7", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 99, Name = "znacznik 8", Text = "8", ToolTip = "znacznik 8", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                                 new Tag() { Id = 100, Name = "znacznik 9", Text = "9", ToolTip = "znacznik 9", StartColor = Colors.Pink, EndColor = Colors.LightPink },
                                             };

        /// <summary>
        /// Static initialization runs before this method's first call, so the list is already
        /// filled when a converter's field initializer calls it. The field is assigned only by its
        /// initializer, so every call returns the same reference.
        /// </summary>
        public static List<Tag> GetTags()
        { 
            // Returns the live list rather than a copy. An Add, a Remove or a property change made
            // through any reference shows up in every converter and every later caller, because
            // they all hold this same instance.
            return tags;
        }
    }
}
