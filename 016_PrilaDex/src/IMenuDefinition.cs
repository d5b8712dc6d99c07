using System;
using System.Windows.Forms;

namespace PrilaDex
{
    /// <summary>
    /// A top-level menu supplied by an extension.
    /// </summary>
    public interface IMenuDefinition
    {
        /// <summary>
        /// Identyfikator lokalizacji menu. To jest lokalizacja rozszerzenia, a nie pliku wykonywalnego.
        /// </summary>
        Guid Identifier { get; }

        /// <summary>
        /// Sztywna lokalizacja menu.
        /// </summary>
        PredefinedMenuLocation Location { get; }

        /// <summary>
        /// Element menu głównego.
        /// </summary>
        ToolStripMenuItem Menu { get; }
    }
}
