/*
 * Plain public-field record for a structure-tree element: identifier string, shortcut, title,
 * description, active flag and extra attributes.
 */
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex
{
    public class ElementDataContainer
    {
        public string title;
        public string shortcut;
        public string descr;
        public bool active;

        public IExAttribute[] exAttribs;

        public string sguid;

        /// <summary>
        /// Sets the description to an empty string rather than null; exAttrs collects any trailing
        /// attribute arguments and is an empty array when none are passed.
        /// </summary>
        public ElementDataContainer(string sguid, string shortcut, string title, bool active, params IExAttribute[] exAttrs)
        {
            this.sguid = sguid;
            this.shortcut = shortcut;
            this.title = title;
            this.descr = string.Empty;
            this.active = active;
            this.exAttribs = exAttrs;
        }

        /// <summary>
        /// Same as the other constructor but takes the description explicitly; every argument is
        /// stored as given, with no null checks.
        /// </summary>
        public ElementDataContainer(string sguid, string shortcut, string title, string descr, bool active, params IExAttribute[] exAttrs)
        {
            this.sguid = sguid;
            this.shortcut = shortcut;
            this.title = title;
            this.descr = descr;
            this.active = active;
            this.exAttribs = exAttrs;
        }
    }

}
