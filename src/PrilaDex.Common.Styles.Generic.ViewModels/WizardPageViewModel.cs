namespace PrilaDex.Common.Styles.Generic.ViewModels
{
    public class WizardPageViewModel
    {
    }
}
