namespace PrilaDex.Common.Metadata.API.Services.Repositories
{
    /// <summary>A parameter handed to a repository procedure: its tag, position, name and value.</summary>
    public class RepositoryParam
    {
        public RepositoryParam(string tag, int position, string name, object value)
        {
            Tag = tag;
            Position = position;
            Name = name;
            Value = value;
        }

        public string Tag { get; }

        public int Position { get; }

        public string Name { get; }

        public object Value { get; }
    }
}
