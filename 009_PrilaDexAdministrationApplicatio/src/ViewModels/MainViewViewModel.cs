/*
 * Defines an empty main-view view model with only a parameterless constructor and no members.
 */
using Symfonia.Common.Subjects;
using Symfonia.Common.Subjects.DataStructures;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    class MainViewViewModel: Symfonia.Common.Subjects.ViewModelBase
    {
        public MainViewViewModel()
        {

        }
    }
}
