/*
 * An empty UserControl subclass whose constructor adds nothing.
 */
namespace PrilaDex.Common.Controls
{
    using System.Windows.Controls;

    public class BaseCardIndexControl : UserControl
    {
        public BaseCardIndexControl()
        {
        }
    }
}
