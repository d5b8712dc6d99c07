using System.Windows.Input;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// An operation that a module adds to the menu of a card index: its menu path
    /// ("Operacje~/!Kopiuj ofertę", "-" for a separator), image, command and place.
    /// </summary>
    public class CardIndexMenuOperation
    {
        public CardIndexMenuOperation(string path, object image, ICommand command, double order)
            : this(path, image, command, 0, path, order)
        {
        }

        public CardIndexMenuOperation(string path, object image, ICommand command, int kind, string name, double order)
        {
            Path = path;
            Image = image;
            Command = command;
            Kind = kind;
            Name = name;
            Order = order;
        }

        public string Path { get; }

        public object Image { get; }

        public ICommand Command { get; }

        public int Kind { get; }

        public string Name { get; }

        public double Order { get; }
    }
}
