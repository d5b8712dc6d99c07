namespace PrilaDex.OnDemand
{
	/// <summary>
	/// Provides support for on demand objects (IObjectDataOnDemand, IObjectDataCollectionOnDemand) cache
	/// </summary>
	public interface IReadOnDemandCacheable
	{
		/// <summary>
		/// Returns real cache
		/// </summary>
		IReadOnDemandCache Cache { get; }

		/// <summary>
		/// Returns true if cachable is active
		/// </summary>
		bool IsCacheable { get; }
	}
}
