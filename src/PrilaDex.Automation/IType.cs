namespace PrilaDex.Automation
{
    public interface IType
    {
    }
}
