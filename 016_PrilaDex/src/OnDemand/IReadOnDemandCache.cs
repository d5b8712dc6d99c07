using System;
using Symfonia.Common.Defs;

namespace PrilaDex.OnDemand
{
	/// <summary>
	/// Provide support for read on demand cache
	/// </summary>
	public interface IReadOnDemandCache : IDisposable
	{
		/// <summary>
		/// Returns method which tries to get object data from cache if not found get data and save them in cache
		/// </summary>
		/// <param name="getObjectDataDelegate">delegate which reads objet data from underlying data store (database or file)</param>
		/// <returns>method which tries to get object data from cache if not found get data and save them in cache</returns>
		GetObjectData<T> GetObjectDataFromCacheDelegate<T>(GetObjectData<T> getObjectDataDelegate);

		/// <summary>
		/// Returns object data stored in the cache or false.
		/// </summary>
		/// <param name="id">object id</param>
		/// <returns>object data stored in the cache or false</returns>
		IResult GetObjectDataFromCache<T>(IIdentifier id, out T objectData, bool tryToRead);

		/// <summary>
		/// Clear cache
		/// </summary>
		void Clear();
	}
}
