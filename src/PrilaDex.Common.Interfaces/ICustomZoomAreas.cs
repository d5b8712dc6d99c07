namespace PrilaDex.Common.Interfaces
{
    public interface ICustomZoomAreas
    {
    }
}
