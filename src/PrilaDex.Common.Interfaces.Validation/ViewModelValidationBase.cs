namespace PrilaDex.Common.Interfaces.Validation
{
    public class ViewModelValidationBase
    {
    }
}
