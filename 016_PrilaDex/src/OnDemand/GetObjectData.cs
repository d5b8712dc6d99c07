using System;
using Symfonia.Common.Defs;

namespace PrilaDex.OnDemand
{
	/// <summary>
	/// This delegate is used to retrieve object data.
	/// </summary>
	/// <typeparam name="T">Type of object to read.</typeparam>
	/// <param name="id">Object identifier.</param>
	/// <param name="objectData">Value of object data retrieved.</param>
	/// <returns>Result which indicates if load of data was succesfull and other more informations.</returns>
	public delegate IResult GetObjectData<T>(IIdentifier id, out T objectData);
}
