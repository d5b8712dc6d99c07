using System;

namespace PrilaDex.OnDemand
{
	/// <summary>
	/// This delegate is used to copy referense type object data.
	/// </summary>
	/// <typeparam name="T">Type of object to copy.</typeparam>
	/// <param name="sourceData">Sourse data object.</param>
	/// <returns>Copy of object.</returns>
	public delegate T CopyObjectData<T>(T sourceData);
}
