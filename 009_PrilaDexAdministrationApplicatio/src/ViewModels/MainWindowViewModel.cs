/*
 * Defines an empty public main-window view model deriving from the shared ViewModelBase class.
 */
using Symfonia.Common.Subjects;
using Symfonia.Common.Subjects.DataStructures;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    public class MainWindowViewModel: Symfonia.Common.Subjects.ViewModelBase
    {
        public MainWindowViewModel()
        {
        }
    }
}
