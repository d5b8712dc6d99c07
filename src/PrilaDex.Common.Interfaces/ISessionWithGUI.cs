namespace PrilaDex.Common.Interfaces
{
    public interface ISessionWithGUI
    {
    }
}
