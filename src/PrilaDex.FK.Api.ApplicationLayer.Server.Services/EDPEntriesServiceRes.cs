namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Messages of the EDP entry checks (EDPEntryValidator). No resource file is shipped; the texts
    /// say what each name says.
    /// </summary>
    public static class EDPEntriesServiceRes
    {
        /// <summary>{0}: the length of the description given.</summary>
        public static string MaxLengthForDescriptionField => "Opis może mieć najwyżej 256 znaków (podano {0}).";

        public static string CategoryShouldBeSpecified => "Należy wskazać kategorię.";

        public static string PeriodDateMustBeSpecified => "Należy podać okres.";

        public static string DeclarationPatternForPeriodDateWasNotFound => "Nie znaleziono wzoru deklaracji dla wskazanego okresu.";

        public static string DeclarationFieldShouldBeSpecified => "Należy wskazać pole deklaracji.";

        public static string EntriesCannotBeAddedToSelectedField => "Do wskazanego pola deklaracji nie można dodawać wpisów.";

        public static string SelectedFieldIsAutoCalculated => "Wskazane pole deklaracji jest wyliczane automatycznie.";
    }
}
