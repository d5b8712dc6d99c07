namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Content that puts the keyboard focus on its own target when its host is focused.
    /// </summary>
    public interface IFocusableContent
    {
        void FocusContent();
    }
}
