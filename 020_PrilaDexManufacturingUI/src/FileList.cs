/*
 * Defines a list type of ExplorerFile entries, each holding text, description, image, a check flag
 * and a group name; a new entry starts with empty strings, a null image and check false.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex.Manufacturing.UI
{
    internal class FileList :List<ExplorerFile>
    {
        public FileList()
        {
      
        }
    }

    public class ExplorerFile
    {
        public ExplorerFile()
        {
            Text = string.Empty;
            Description = string.Empty;
            Image = null;
            Check = false;
            Group = string.Empty;
        }

        public string Text { get; set; }
        public string Description { get; set; }
        public Image Image { get; set; }
        public bool Check { get; set; }
        public string Group { get; set; }
    }
}
