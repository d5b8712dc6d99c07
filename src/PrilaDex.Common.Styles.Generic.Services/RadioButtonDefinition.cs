namespace PrilaDex.Common.Styles.Generic.Services
{
    public class RadioButtonDefinition
    {
    }
}
