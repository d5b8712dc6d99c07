using System;
using System.Collections.Generic;

using PrilaDex.DocumentsSystem;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Opisuje klasyfikatory dodawane przy instalacji.
	/// </summary>
	public class InstallableClassificationDef
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="dimensionUniqueIds" />  jest pust¹ referencj¹, lub
		///  <paramref name="name" />  jest puste, lub pustym napisem.
		/// </exception>
		public InstallableClassificationDef(Guid uniqueId,
			string name, string description, IEnumerable<Guid> dimensionUniqueIds)
		{
			// The dimension list itself must not be null, but an empty sequence is accepted.
			if (uniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "name");
			if (dimensionUniqueIds == null)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "dimensionUniqueIds");

			this.uniqueId = uniqueId;
			this.name = name;
			this.description = description;
			// The list is copied, so later changes to the caller's sequence do not reach this
			// object; the returned IList can still be modified by anyone who reads it.
			this.dimensionUniqueIds = new List<Guid>(dimensionUniqueIds);
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="dimensionUniqueIds" />  jest pust¹ referencj¹, lub
		///  <paramref name="name" />  jest puste, lub pustym napisem.
		/// </exception>
		public InstallableClassificationDef(Guid uniqueId,
			string name, IEnumerable<Guid> dimensionUniqueIds)
			: this(uniqueId, name, null, dimensionUniqueIds)
		{ }

		/// <summary>
		/// Unikalny identyfikator klasyfikatora
		/// </summary>
		public Guid UniqueId
		{
			get { return uniqueId; }
		}
		/// <summary>
		/// Nazwa.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
		/// <summary>
		/// Opis. Mo¿e byæ pustym obiektem.
		/// </summary>
		public string Description
		{
			get { return description; }
		}
		/// <summary>
		/// Lista unikalnych identyfikatorów wymiarów.
		/// </summary>
		public IList<Guid> DimensionUniqueIds
		{
			get { return dimensionUniqueIds; }
		}

		// Privates
		private readonly Guid uniqueId;
		private readonly string name;
		private readonly string description;
		private readonly List<Guid> dimensionUniqueIds;

		/// <summary>
		/// Returns the name, which is never null or empty.
		/// </summary>
		public override string ToString()
		{
			return name;
		}
	}
}
