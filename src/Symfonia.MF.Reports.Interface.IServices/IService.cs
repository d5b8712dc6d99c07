namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>A service of the program hosting the terminal, called by the name of its method.</summary>
    public interface IService
    {
        object ExecuteMethod(object data, string methodName);
    }
}
