using System;

using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Opisuje elementy s³ownikowe ktorych symbol, nazwa i opis
	/// mo¿e byæ wyœwietlony w SMF ( szczególnie przydatna dla s³owników )
	/// </summary>
	public class InstallableDictionaryElement
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest puste, lub pustym napisem.
		///  <paramref name="name" /> jest puste, lub pustym napisem.
		/// </exception>
		public InstallableDictionaryElement(Guid uniqueId, Guid dictionaryUniqueId,
			string symbol, string name, string description)
		{
			// The dictionaryUniqueId check runs last, so when several arguments are invalid the
			// exception names the first failing one in this order.
			if (uniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");
			if (String.IsNullOrEmpty(symbol))
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "symbol");
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "name");
			if (dictionaryUniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "dictionaryUniqueId");

			this.uniqueId = uniqueId;
			this.symbol = symbol;
			this.name = name;
			// The description is optional; the four-argument constructor stores null.
			this.description = description;
			this.dictionaryUniqueId = dictionaryUniqueId;
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest puste, lub pustym napisem.
		///  <paramref name="name" /> jest puste, lub pustym napisem.
		/// </exception>
		public InstallableDictionaryElement(Guid uniqueId, Guid dictionaryUniqueId, string symbol, string name)
			: this(uniqueId, dictionaryUniqueId, symbol, name, null)
		{ }

		/// <summary>
		/// Unikalny id zasobu s³ownikowego ( np. akcji w s³owniku akcji ).
		/// </summary>
		public Guid UniqueId
		{
			get { return uniqueId; }
		}
		/// <summary>
		/// Unikalny id nazwy s³ownika.
		/// </summary>
		public string Symbol
		{
			get { return symbol; }
		}
		/// <summary>
		/// Nazwa zasobu.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
		/// <summary>
		/// Opis zasobu.
		/// </summary>
		public string Description
		{
			get { return description; }
		}
		/// <summary>
		/// Unikalny id s³ownika w którym znajduje siê okreœlony zasób.
		/// </summary>
		public Guid DictionaryUniqueId
		{
			get { return dictionaryUniqueId; }
		}

		// Privates
		private readonly Guid uniqueId;
		private readonly string symbol;
		private readonly string name;
		private readonly string description;
		private readonly Guid dictionaryUniqueId;

		/// <summary>
		/// Returns the name, which is never null or empty.
		/// </summary>
		public override string ToString()
		{
			return name;
		}
	}
}
