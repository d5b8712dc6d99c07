using System;
using System.Collections.Generic;

namespace PrilaDex.Puchatek.AppClient.Archives
{
    /// <summary>The items of the portal's archive that answered a query.</summary>
    public class ArchiveResponse
    {
        public List<ArchiveItem> Data { get; set; } = new List<ArchiveItem>();
    }

    /// <summary>A file kept in the portal's archive: its identifier, name, creation date and labels; whether its content is still there.</summary>
    public class ArchiveItem
    {
        public Guid ArchiveUUID { get; set; }
        public string fileName { get; set; }
        public DateTime CreationDate { get; set; }
        public bool FileExists { get; set; }
        public List<TagLabel> TagLabels { get; set; } = new List<TagLabel>();
    }

    /// <summary>A label put on an archived file.</summary>
    public class TagLabel
    {
        public string Name { get; set; }
    }
}
