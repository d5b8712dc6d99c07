/*
 * Declares reading and writing of an RTF note stored for an element id within a table id.
 */
using System;

namespace PrilaDex.Handel.Core.Interfaces.Services.Documents
{
    public interface IRtfNoticesService
    {
        void UpdateRtfNote(Int32 elementId, Int32 tableId, String content);

        String GetRtfNote(Int32 elementId, Int32 tableId);
    }
}
