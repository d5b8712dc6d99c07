using System.Windows.Forms;

namespace PrilaDex
{
    /// <summary>
    /// A home page entry, which can show variable info or a custom control.
    /// </summary>
    public interface IHomePageItem
    {
        string Title { get; }
        bool UsingVariableInfo { get; }
        bool Visible { get; }
        /// <summary>
        /// Jeżeli nie-null, to CustomControl zastąpi kontrolkę labelki na formie Home.
        /// </summary>
        Control CustomControl { get; }
        
        string GetVariableInfo();
        void PerformSelection();
    }
}
