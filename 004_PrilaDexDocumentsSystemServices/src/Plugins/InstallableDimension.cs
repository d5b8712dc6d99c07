using System;

using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
	/// <summary>
	/// Definicja wymiaru dokumentu dodawanego w procesie instalacji.
	/// </summary>
	public class InstallableDimension
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja, lub
		///  <paramref name="type" />  jest pust¹ referencja.
		/// </exception>
		public InstallableDimension(Guid uniqueId, string symbol, string name, Type type)
			: this(uniqueId, symbol, name, type, null)
		{
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja, lub
		///  <paramref name="type" />  jest pust¹ referencja.
		/// </exception>
		public InstallableDimension(Guid uniqueId, string symbol, string name, Type type, object defaultValue)
			: this(uniqueId, symbol, name)
		{
			// Type must not be null, but defaultValue is not checked against it and may be null.
			if (type == null)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "type");

			this.type = type;
			this.defaultValue = defaultValue;
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja, lub
		///  <paramref name="elementKindUniqueId" />  jest Guid.Empty.
		/// </exception>
		public InstallableDimension(Guid uniqueId, string symbol, string name, Guid elementKindUniqueId)
			: this(uniqueId, symbol, name)
		{
			// A dimension built this way refers to a document element kind; ClrType stays null and
			// DefaultValue stays null.
			if (elementKindUniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "elementKindUniqueId");

			// A dimension has either a CLR type or an element kind, never both, because each
			// public constructor sets only one of them.
			this.elementKindUniqueId = elementKindUniqueId;
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja.
		/// </exception>
		private InstallableDimension(Guid uniqueId, string symbol, string name)
		{
			// This shared check runs before the extra check in each public constructor, because
			// the chained call executes first.
			if (uniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");
			if (String.IsNullOrEmpty(symbol))
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "symbol");
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "name");

			this.uniqueId = uniqueId;
			this.symbol = symbol;
			this.name = name;
		}

		/// <summary>
		/// Unikalny id wymiaru.
		/// </summary>
		public Guid UniqueId
		{
			get { return uniqueId; }
		}
		/// <summary>
		/// Symbol, krótki opis wymiaru.
		/// </summary>
		public string Symbol
		{
			get { return symbol; }
		}
		/// <summary>
		/// Nazwa wymiaru.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
		/// <summary>
		/// Typ zmiennej wymiaru.
		/// </summary>
		public Type ClrType
		{
			get { return type; }
		}
		/// <summary>
		/// Unikalny identyfikator elementu dokumentowego, który reprezentuje zmienna wymiaru.
		/// </summary>
		public Guid ElementKindUniqueId
		{
			get { return elementKindUniqueId; }
		}
		/// <summary>
		/// Wartoœæ domyœlna.
		/// </summary>
		public object DefaultValue
		{
			get { return defaultValue; }
		}

		// Privates
		private Guid uniqueId;
		private string symbol;
		private string name;
		private Type type;
		private Guid elementKindUniqueId;
		private object defaultValue;

		/// <summary>
		/// Returns the name, which is never null or empty.
		/// </summary>
		public override string ToString()
		{
			return name;
		}
	}
}
