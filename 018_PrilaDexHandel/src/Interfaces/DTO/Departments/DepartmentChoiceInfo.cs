namespace PrilaDex.Handel.Interfaces.DTO.Departments
{
    /// <summary>
    /// Informacja o oddziale do wyboru
    /// </summary>
    public class DepartmentChoiceInfo
    {
        /// <summary>
        /// Id oddziału
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Skrót oddziału
        /// </summary>
        public string Shortcut { get; set; }

        /// <summary>
        /// Nazwa oddziału
        /// </summary>
        public string Name { get; set; }
    }
}
