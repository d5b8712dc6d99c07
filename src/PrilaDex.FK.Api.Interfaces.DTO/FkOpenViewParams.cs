using PrilaDex.Navigation.Interfaces;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>How an FK view is opened in the main frame (title, size ...): the shell's OpenViewParams.</summary>
    public class FkOpenViewParams : OpenViewParams
    {
    }
}
