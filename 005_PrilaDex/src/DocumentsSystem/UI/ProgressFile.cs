/*
 * Progress entry for one file: Name is the file-name part of the stored path, taken again on each
 * read, while the icon index and info text are set by the caller. With the parameterless
 * constructor the path is empty, so Name is empty too.
 */
using System.IO;

namespace PrilaDex.DocumentsSystem.UI
{
    public class ProgressFile : IProgressItem
    {
        private string _file_path = string.Empty;
        private string _info = string.Empty;
        private int _icon_index = -1;

        public ProgressFile() {}

        public ProgressFile(string FilePath)
        {
            _file_path = FilePath;
        }

        public string Name
        {
            get { return Path.GetFileName(_file_path); }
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
