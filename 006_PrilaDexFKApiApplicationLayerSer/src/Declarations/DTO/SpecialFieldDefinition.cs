using System;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO
{
    /// <summary>
    /// Definicja pola specjalnego.
    /// </summary>
    public class SpecialFieldDefinition
    {
        /// <summary>
        /// Pole obiektu "Declaration" w którym należy wstawić wartość
        /// </summary>
        public String FieldName { get; set; }

        /// <summary>
        /// Praca na wartości pola repozytorium z którego odczytywana jest wartość
        /// </summary>
        public String Trim { get; set; }

        /// <summary>
        /// Nazwa pola repozytorium z którego należy odczytać wartość
        /// </summary>
        public string RepoFieldName { get; set; }

        /// <summary>
        /// Pole pliku eDeklaracji, w który należy wpisać wartość
        /// </summary>
        public string EDeclarationFieldName { get; set; }

        /// <summary>
        /// Czy pole pozostawione puste
        /// </summary>
        public Boolean LeaveBlank { get; set; }
    }
}
