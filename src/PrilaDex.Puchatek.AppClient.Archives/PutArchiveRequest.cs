using System.Collections.Generic;

namespace PrilaDex.Puchatek.AppClient.Archives
{
    /// <summary>
    /// A file to put into the portal's archive: the local file and its size, the name it is kept under, its labels
    /// and the groups that may see it; ForceArchive keeps it even when a file of that name is already there.
    /// </summary>
    public class PutArchiveRequest
    {
        public List<string> Labels { get; set; }
        public bool ForceArchive { get; set; }
        public List<int> Groups { get; set; }
        public string FilePath { get; set; }
        public string Name { get; set; }
        public int Size { get; set; }
    }
}
