using System;

using PrilaDex.DocumentsSystem;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Reprezentuje informacje o dodawanym s³owniku.
	/// </summary>
	public class InstallableDictionary
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja.
		/// </exception>
		public InstallableDictionary(Guid uniqueId, string symbol, string name, bool canEditFromUI)
		{
			// The symbol and name must both be non-empty, which unlike a dictionary element's
			// description leaves no optional text field.
			if (uniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");
			if (String.IsNullOrEmpty(symbol))
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "symbol");
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "name");

			this.uniqueId = uniqueId;
			this.symbol = symbol;
			this.name = name;
			// The short constructor passes false, so a dictionary cannot be edited from the UI
			// unless this is asked for explicitly.
			this.canEditFromUI = canEditFromUI;
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja.
		/// </exception>
		public InstallableDictionary(Guid uniqueId, string symbol, string name)
			: this(uniqueId, symbol, name, false)
		{ }

		/// <summary>
		/// Unikalny id s³ownika.
		/// </summary>
		public Guid UniqueId
		{
			get { return uniqueId; }
		}
		/// <summary>
		/// Symbol s³ownika w bazie danych.
		/// </summary>
		public string Symbol
		{
			get { return symbol; }
		}
		/// <summary>
		/// Nazwa s³ownika w bazie danych.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
		/// <summary>
		/// Czy s³ownik edytowalny z poziomu interfejsu u¿ytkownika.
		/// </summary>
		public bool CanEditFromUI
		{
			get { return canEditFromUI; }
		}

		// Privates
		private readonly Guid uniqueId;
		private readonly string symbol;
		private readonly string name;
		private readonly bool canEditFromUI;

		/// <summary>
		/// Returns the name for display.
		/// </summary>
		public override string ToString()
		{
			return name;
		}
	}
}
