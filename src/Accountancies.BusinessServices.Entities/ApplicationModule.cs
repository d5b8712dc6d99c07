namespace Accountancies.BusinessServices.Entities
{
    /// <summary>
    /// A stored module configuration: which module of which product line runs from which
    /// executable.
    /// </summary>
    public class ApplicationModule
    {
        public int Id { get; set; }

        public string ShortName { get; set; }

        public string FullName { get; set; }

        public string ProductLine { get; set; }

        public string ExeFileName { get; set; }

        public string Path { get; set; }
    }
}
