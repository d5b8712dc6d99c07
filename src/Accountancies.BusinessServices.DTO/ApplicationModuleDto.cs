namespace Accountancies.BusinessServices.DTO
{
    /// <summary>
    /// One configured or found module: its identity, the product line it belongs to (stored as
    /// the line's registry branch name) and the path of its executable.
    /// </summary>
    public class ApplicationModuleDto
    {
        public string ShortName { get; set; }

        public string FullName { get; set; }

        public string ExeFileName { get; set; }

        public string Path { get; set; }

        public string ProductLine { get; set; }
    }
}
