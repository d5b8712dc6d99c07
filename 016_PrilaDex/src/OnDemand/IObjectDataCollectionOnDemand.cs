using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.OnDemand
{
	/// <summary>
	/// Provides support for object data collection which is loaded on demand.
	/// </summary>
	public interface IObjectDataCollectionOnDemand<T> : IReadableOnDemand
	{
		/// <summary>
		/// Value of object data.
		/// </summary>
		IList<T> ObjectDataCollection { get; }

		/// <summary>
		/// Delegate used to get object data.
		/// </summary>
		GetCollectionOfObjectData<T> GetCollectionOfObjectData { get; set; }

		/// <summary>
		/// Delegate used to copy object data.
		/// </summary>
		CopyObjectData<T> CopyObjectData { get; set; }

		/// <summary>
		/// Add object data value.
		/// </summary>
		/// <param name="objectData">Value of object data.</param>
		void Add(T objectData);

		/// <summary>
		/// Remove object data value.
		/// </summary>
		/// <param name="objectData">Value of object data.</param>
		void Remove(T objectData);
	}
}
