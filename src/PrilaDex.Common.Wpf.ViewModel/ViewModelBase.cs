namespace PrilaDex.Common.Wpf.ViewModel
{
    public class ViewModelBase
    {
    }
}
