/*
 * ISuccess result with an optional return value, null when the parameterless constructor is used.
 */
namespace PrilaDex.Manufacturing.Integration.Utils.Result
{
    public class Success : ISuccess
    {
        public Success()
        { }

        public Success(object returnValue)
        {
            ReturnValue = returnValue;
        }

        public object ReturnValue { get; }
    }
}
