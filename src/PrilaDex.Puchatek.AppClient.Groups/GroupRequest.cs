using System.Collections.Generic;

namespace PrilaDex.Puchatek.AppClient.Groups
{
    /// <summary>A group of the portal account to create: its name, the logins that belong to it and the rules of what its members see.</summary>
    public class GroupRequest
    {
        public string Name { get; set; }
        public List<GroupRuleDef> Rules { get; set; }
        public List<int> Members { get; set; }
    }

    /// <summary>
    /// A rule of a group: the documents (archived files when Archived) with these labels or of these contractors
    /// are included in or excluded from what the group sees.
    /// </summary>
    public class GroupRuleDef
    {
        public bool Archived { get; set; }
        public OperationState Operation { get; set; }
        public List<string> Labels { get; set; }
        public List<long> Contractors { get; set; }
    }

    /// <summary>Whether a group rule adds or takes away what it matches.</summary>
    public enum OperationState
    {
        INCLUDED,
        EXCLUDED
    }

    /// <summary>A group of the portal account.</summary>
    public class GroupResponse
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
