namespace PrilaDex.Manufacturing.Core.Enums
{
	/// <summary>
	/// Result levels in ascending order of severity; implicit values 0 to 3.
	/// </summary>
	public enum EResultStatus
	{
		/// <summary>
		/// Operacja zakończona powodzeniem.
		/// </summary>
		success,
		/// <summary>
		/// Operacja zakończona z ostrzeżeniem.
		/// </summary>
		warning,
		/// <summary>
		/// Operacja nie powiodła się, ale nie jest to krytyczne dla aplikacji.
		/// </summary>
		error,
		/// <summary>
		/// Operacja zakończona niepowodzeniem, wymagana dalsza analiza.
		/// </summary>
		failure,
	}
}
