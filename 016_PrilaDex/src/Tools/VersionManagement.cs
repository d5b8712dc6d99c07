using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;
using Symfonia.Common.DAL;

namespace PrilaDex.Tools
{
	/// <summary>
	/// Definicja modułu
	/// </summary>
	public sealed class ModuleVersionDefinition
	{
		/// <summary>Konstruktor definicji modułu powodujący konieczność podania wyjątków</summary>
		/// <param name="exceptions">Lista wyjątków (pary: wersja systemu - wersja modułu)</param>
		public ModuleVersionDefinition(params Tuple<Version, Version> [] exceptions)
		{
			// Each system version may appear once; a duplicate in exceptions throws from
			// Dictionary.Add.
			Exceptions = new Dictionary<Version, Version>();
			if (exceptions != null)
			{
				foreach (Tuple<Version, Version> def in exceptions)
					Exceptions.Add(def.Item1, def.Item2);
			}
		}

		/// <summary>Identyfikator modułu</summary>
		public Guid Id { get; set; }
		/// <summary>Kod modułu</summary>
		public string Code { get; set; }
		/// <summary>Nazwa modułu</summary>
		public string Name { get; set; }
		/// <summary>Czy można moduł oznaczyć jako nieaktywny</summary>
		public bool CanDisable { get; set; }
		/// <summary>Kody modułów powiązanych</summary>
		public List<string> LinkedModulesCodes { get; set; }
		/// <summary>Definiowana wersja stabilna modułu POPRZEDZAJĄCA wersję systemu, dla której rejetrujemy wersje modułów</summary>
		/// <remarks>Parametr jest przypisywany w metodzie VersionManagement.RegisterModulesVersions(4.4.0.7, modules)</remarks>
		public Version BinariesVersion { get; set; }
		/// <summary>Numer wersji systemu, dla której moduł rozpoczyna działać, ustawiany przez programistę, używany
		/// na potrzeby definocji wyjątków w module</summary>
		/// <remarks>Parametr używany w dotychczasowych definicjach modułów w metodzie VersionManagement.RegisterModulesVersions(modules)</remarks>
		public Version FirstSystemVersion { get; set; }
		/// <summary>Numery przypisanych do modułu wersji poprzedzone wersją systemu:
		/// Key - numer wersji systemu (firm), Value - numer wersji modułu</summary>
		public Dictionary<Version, Version> Exceptions { get; private set; }
	}

	/// <summary>
	/// Narzędzia do zarządzania (rejestrowania) wersji stabilnych modułów
	/// </summary>
	public static class VersionManagement
	{
		/// <summary>Ustalenie wersji modułów dla obecnej wersji obiektów i formatek projektu</summary>
		/// <param name="binariesVersion">Wersja obiektów i formatek</param>
		/// <param name="modules">Zdefiniowanie modułów wdrażanego systemu</param>
		/// <returns>Wynik wykonania operacji</returns>
		public static IResult RegisterModulesVersions(Version binariesVersion, params ModuleVersionDefinition[] modules)
		{
			// This overwrites BinariesVersion on every given definition before registration.
			foreach (ModuleVersionDefinition md in modules)
				md.BinariesVersion = binariesVersion;

			return RegisterModulesVersions(modules);
		}

		/// <summary>Ustalenie wersji modułów dla obecnej wersji obiektów i formatek projektu</summary>
		/// <param name="modules">Zdefiniowanie modułów wdrażanego systemu</param>
		/// <returns>Wynik wykonania operacji</returns>
		public static IResult RegisterModulesVersions(params ModuleVersionDefinition[] modules)
		{
			List<Version> systemVersions;
			// The list of registered system versions is fetched from FModulesVersions; Verify
			// stops here if that fails.
			CResult.Verify(FModulesVersions.GetRegisteredSystemVersions(out systemVersions));

			return RegisterModulesVersions(systemVersions, modules);
		}

		/// <summary>Ustalenie wersji modułów dla obecnej wersji obiektów i formatek projektu</summary>
		/// <param name="binariesVersion">Wersja obiektów i formatek</param>
		/// <param name="systemVersions">Lista zarejestrowanych wersji systemu (firm)</param>
		/// <param name="modules">Zdefiniowanie modułów wdrażanego systemu</param>
		/// <returns>Wynik wykonania operacji</returns>
		public static IResult RegisterModulesVersions(Version binariesVersion, List<Version> systemVersions, params ModuleVersionDefinition[] modules)
		{
			foreach (ModuleVersionDefinition md in modules)
				md.BinariesVersion = binariesVersion;

			return RegisterModulesVersions(systemVersions, modules);
		}

		private static IResult RegisterModulesVersions(List<Version> systemVersions, params ModuleVersionDefinition[] modules)
		{
			CResult result = new CResult("RegisterModulesVersions");
			try
			{
				// Registration stops at the first module whose registration fails, leaving the
				// earlier ones registered.
				foreach (IRegisteredModule m in GetModuleVersions(systemVersions, modules))
				{
					if (result.Check(FModulesVersions.RegisterModule(m)).Error)
						return result;
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}
			return result;
		}

		/// <summary>Zwraca definicje modułów (w ustalonych wersjach)</summary>
		private static IEnumerable<IRegisteredModule> GetModuleVersions(List<Version> systemVersions, params ModuleVersionDefinition[] modules)
		{
			List<IRegisteredModule> result = new List<IRegisteredModule>();

			if (modules != null)
			{
				// systemVersion is read but not used in building the definitions.
				Version systemVersion = FModulesVersions.SystemVersion;

				foreach (ModuleVersionDefinition md in modules)
				{
					List<IRegisteredModuleVersion> exceptions = new List<IRegisteredModuleVersion>();
					foreach (KeyValuePair<Version, Version> fisrtSystemVerAndModuleVer in md.Exceptions)
					{ exceptions.Add(new CRegisteredModuleVersion(fisrtSystemVerAndModuleVer.Value, fisrtSystemVerAndModuleVer.Key)); }

					result.Add(new CRegisteredModule(md.Id, md.Code, md.Name, md.CanDisable, md.LinkedModulesCodes, md.BinariesVersion, exceptions.ToArray()));
				}
			}

			return result;
		}
	}
}
