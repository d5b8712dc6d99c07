namespace PrilaDex.Automation
{
    public class Executor<T>
    {
    }
}
