namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>
    /// DTO reprezentujące wydzedykcjonarzoną właściwość symbolu dodatkowego wyliczonego na formatce KSEF.
    /// </summary>
    public class KsefCustomFieldDto
    {
        /// <summary>
        /// Id symbolu dodatkowego - klucz tej właściwości w słowniku <see cref="DocumentKsefInfoDto.Properties">DocumentKsefInfoDto.Properties</see>.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Symbol do wstawienia w wartość słownika <see cref="DocumentKsefInfoDto.Properties">DocumentKsefInfoDto.Properties</see> w polu <see cref="DocumentKsefInfoDto.sfAdnotacje">DocumentKsefInfoDto.sfAdnotacje</see>;
        /// w formacie #_#_ID_#.
        /// </summary>
        public string SymbolToKsef { get; set; }
    }
}
