/*
 * Copies a card index's raw data, chosen by RawDataUseParameters, to the clipboard.
 */
using PrilaDex.Common.Interfaces.CardIndex;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    public interface ICardIndexClipboardCopier
    {
        /// <summary>
        /// The parameters give the columns, headers, formats, filter and sort.
        /// </summary>
        void Copy2Clipboard(RawDataUseParameters rawDataUseParameters);
    }
}
