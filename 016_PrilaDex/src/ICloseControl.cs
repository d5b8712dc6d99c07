/*
 * Raises CloseControl when an implementing control asks to be closed.
 */
namespace PrilaDex
{
    public interface ICloseControl
    {
        event NotifyEventHandler CloseControl;
    }
}
