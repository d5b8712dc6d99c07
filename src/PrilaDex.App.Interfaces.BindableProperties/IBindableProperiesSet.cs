namespace PrilaDex.App.Interfaces.BindableProperties
{
    public interface IBindableProperiesSet
    {
    }
}
