using System.Windows.Input;

namespace PrilaDex.Navigation.Interfaces
{
    /// <summary>
    /// An item of the program's navigation tree: its name, its path in the tree ("Kartoteki\Waluty\")
    /// and the command that it runs, ordered by Order.
    /// </summary>
    public class InternalNavigationItem
    {
        public InternalNavigationItem(string name, string path, ICommand command)
        {
            Name = name;
            Path = path;
            Command = command;
        }

        public string Name { get; }

        public string Path { get; }

        public ICommand Command { get; }

        public int Order { get; set; }
    }
}
