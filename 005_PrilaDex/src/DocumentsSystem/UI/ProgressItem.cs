/*
 * Progress entry with a fixed name and a changeable icon index and info text, all three given at
 * construction.
 */
namespace PrilaDex.DocumentsSystem.UI
{
    public class ProgressItem
    :
        IProgressItem
    {
        private string _name = string.Empty;
        private int _icon_index = -1;
        private string _info = string.Empty;

        public ProgressItem(string Name, int IconIndex, string Info)
        {
            _name = Name;
            _icon_index = IconIndex;
            // Info is stored as passed, so a null argument is returned as null rather than as the
            // empty default.
            _info = Info;
        }

        public string Name
        {
            get { return _name; }
        }

        public int IconIndex
        {
            get { return _icon_index; }
            set { _icon_index = value; }
        }

        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }
    }
}
