using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.OnDemand
{
	/// <summary>
	/// This delegate is used to retrieve collection of object data.
	/// </summary>
	/// <typeparam name="T">Type of object to read.</typeparam>
	/// <param name="id">Object identifier.</param>
	/// <param name="objectDataCollection">Value of object data collection retrieved.</param>
	/// <returns>Result which indicates if load of data was succesfull and other more informations.</returns>
	public delegate IResult GetCollectionOfObjectData<T>(IIdentifier id, out IEnumerable<T> objectDataCollection);
}
