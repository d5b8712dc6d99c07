/*
 * Wraps any object as an observable DataContext property that raises a change notification on
 * every assignment, including the one made by the constructor.
 */
using Symfonia.MF.Reports.Common;

namespace PrilaDex.Reports.Services.Services.Api.Utils
{
    public class DataContextContainer : NotifyPropertyChanged
    {
        private object _dataContext;

        public DataContextContainer(object dataContext)
        {
            DataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                OnPropertyChanged(nameof(DataContext));
            }
        }
    }
}
