using System;
using Symfonia.Common.Defs;

namespace PrilaDex.OnDemand
{
	/// <summary>
	/// Provides support for object data which is loaded on demand.
	/// </summary>
	public interface IObjectDataOnDemand<T> : IReadableOnDemand
	{
		/// <summary>
		/// Value of object data.
		/// </summary>
		T ObjectData { get; set; }

		/// <summary>
		/// Delegate used to get object data.
		/// </summary>
		GetObjectData<T> GetObjectData { get; set; }

		/// <summary>
		/// Delegate used to copy object data.
		/// </summary>
		CopyObjectData<T> CopyObjectData { get; set; }
	}
}
