// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the item type of the CompilationErrors lists of the KSeF customization forms.
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>One error of compiling the code of a customization (an item of CompilationErrors).</summary>
    public class CompilationError : ComplexTypeWrapper
    {
    }

    /// <summary>Plain-row form of CompilationError.</summary>
    public class CompilationErrorLight : LightDataRow
    {
    }
}
