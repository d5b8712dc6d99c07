namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Rounds prices to a set precision; PriceRound is obsolete and RoundPrice is the replacement.
    /// </summary>
    public interface IPriceRoundService
    {
        /// <summary>
        /// Metoda służąca do zaokrąglania ceny zgodnie z zadaną precyzją wyliczenia
        /// </summary>
        /// <param name="price">Cena do zaokrąglenia</param>
        /// <param name="priceRounding">Wymagana precyzja: -2 - do 2 miejsc po przecinku, -3 - do 3 miejsc po przecinku, -4 - do 4 miejsc po przecinku</param>
        /// <returns>Zaokrąglona wartość ceny</returns>
        [System.Obsolete("Zalecane jest używanie metody RoundPrice", false)]
        decimal PriceRound(decimal price, short priceRounding = -1);

        /// <summary>
        /// Metoda służąca do zaokrąglania ceny zgodnie z zadaną precyzją wyliczenia
        /// </summary>
        /// <param name="price">Cena do zaokrąglenia</param>
        /// <param name="priceRounding">Wymagana precyzja: -2 - do 2 miejsc po przecinku, -3 - do 3 miejsc po przecinku, -4 - do 4 miejsc po przecinku</param>
        /// <returns>Zaokrąglona wartość ceny</returns>
        decimal RoundPrice(decimal price, PriceRounding priceRounding = PriceRounding.None);
    }
}
