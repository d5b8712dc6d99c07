using System.Threading.Tasks;

namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services
{
    /// <summary>A view model asked by its window whether the window may close (false keeps it open).</summary>
    public interface IViewModelCloser
    {
        Task<bool> WindowClosing();
    }
}
