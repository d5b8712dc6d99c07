using System;

using PrilaDex.DocumentsSystem;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Opisuje klasyfikatory dodawane przy instalacji.
	/// </summary>
	public class InstallableClassification
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="name" />  jest puste, lub pustym napisem.
		/// </exception>
		public InstallableClassification(Guid uniqueId, Guid definitionUniqueId,
			string name, string description)
		{
			// Both Guids must be non-empty and the name non-empty, while the description may be
			// null.
			if (uniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");
			if (definitionUniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "definitionUniqueId");
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "name");

			this.uniqueId = uniqueId;
			this.name = name;
			this.description = description;
			// DefinitionUniqueId links this classification to the object that describes the
			// classifier.
			this.definitionUniqueId = definitionUniqueId;
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="name" />  jest puste, lub pustym napisem.
		/// </exception>
		public InstallableClassification(Guid uniqueId, Guid definitionUniqueId, string name)
			: this(uniqueId, definitionUniqueId, name, null)
		{ }

		/// <summary>
		/// Unikalny identyfikator informacji o typie dokumentu i rozszerzenia
		/// czêœci wspólnych w ParametersDefinitionRepository. W procesie rejestracji
		/// w Session.Plugins <br />
		/// Identyfikacja typu i rozszerzenia czêœci wspólnych w procesie rejestracji klasyfikacji.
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
		/// Unikalny identyfikator obiektu opisuj¹cego klasyfikator.
		/// Identyfikacja typu/czêœci wspólnej proszona jest w trakcie procesu rejestracji
		/// i przekazywana jako drugi parametr do metody RegistrableDocumentType.GetDimensionDefinition<br />
		/// Czêœci wspólne s¹ identyfikowany poprzez Guid istniej¹cy w klasach
		/// PredefinedResources.CommonParts.. <br />
		/// </summary>
		public Guid DefinitionUniqueId
		{
			get { return definitionUniqueId; }
		}

		// Privates
		private readonly Guid uniqueId;
		private readonly string name;
		private readonly string description;
		private readonly Guid definitionUniqueId;

		/// <summary>
		/// Returns the name, which the constructor guarantees is never null or empty.
		/// </summary>
		public override string ToString()
		{
			return name;
		}
	}
}
