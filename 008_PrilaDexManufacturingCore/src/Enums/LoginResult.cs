namespace PrilaDex.Manufacturing.Core.Enums
{
	/// <summary>
	/// BadVersion still means the login succeeded despite a version check problem.
	/// </summary>
	public enum LoginResult
	{
		/// <summary>
		/// Operacja zakończona Niepowodzeniem.
		/// </summary>
		Fail,
		/// <summary>
		/// Pomyślnie zalogowano
		/// </summary>
		Success,
		/// <summary>
		/// Problem z sprawdzeniem wersji, ale logowanie pomyślnie
		/// </summary>
		BadVersion,
	}
}
