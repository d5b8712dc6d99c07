using Symfonia.Common.Defs;

namespace PrilaDex.OnDemand
{
	/// <summary>
	/// Supports read on demand pattern.
	/// </summary>
	public interface IReadableOnDemand : IIdentifiable
	{
		/// <summary>
		/// If object will be read on demand.
		/// </summary>
		bool IsOnDemand { get; set; }

		/// <summary>
		/// Returns false if object needs read on demand.
		/// </summary>
		bool IsCompleted { get; }

		/// <summary>
		/// Reads object data on demand.
		/// </summary>
		/// <param name="recursive">If it should read recursive.</param>
		/// <returns>Result which indicates if load of data was succesfull and other more informations.</returns>
		IResult Complete(bool recursive);
	}
}
