using System;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;

using Symfonia.Common.Defs;
using Microsoft.Win32;

namespace PrilaDex.Tools
{
	/// <summary>Klasa narzędzi do plików</summary>
	public static class FileTools
	{
		/// <summary>Zwraca poprawną nazwę pliku, zamieniając niepoprawnie znaki na podany znak</summary>
		/// <param name="filename">Nazwa pliku do sprawdzenia</param>
		/// <param name="replaceChar">Znak zastępczy</param>
		/// <returns>Nazwa pliku</returns>
		public static string GetValidFileName(string filename, char replaceChar)
		{
			string result = filename;
			// Both invalid file-name and invalid path characters are replaced, one character at a
			// time.
			foreach (char badChar in System.IO.Path.GetInvalidFileNameChars())
				result = result.Replace(badChar.ToString(), replaceChar.ToString());
			foreach (char badChar in System.IO.Path.GetInvalidPathChars())
				result = result.Replace(badChar.ToString(), replaceChar.ToString());
			return result;
		}

		/// <summary>Zwraca poprawną nazwę pliku, zamieniając niepoprawnie znaki na '_'</summary>
		/// <param name="filename">Nazwa pliku do sprawdzenia</param>
		/// <returns>Nazwa pliku</returns>
		public static string GetValidFileName(string filename)
		{
			return GetValidFileName(filename, '_');
		}

		private static readonly Guid defaultDocumentPath = new Guid("F2F563A5-AD0A-40c5-AF79-60EF54B874B9");
		/// <summary>Domyślna ścieżka dokumentów użytkownika lokalna lub sieciowa</summary>
		public static string DefaultDocumentPath
		{
			get 
			{
				bool elementExists;
				// The configuration entry is created empty on first access, so the getter returns
				// an empty string until a value is set.
				SCTUtility.Verify(FConfig.EntityExists(defaultDocumentPath.ToString(), ConfigEntryScope.Module, out elementExists));
				if (!elementExists)
					SCTUtility.Verify(FConfig.DefineEntity(defaultDocumentPath.ToString(), string.Empty, ConfigEntryScope.Module));
				string result;
				SCTUtility.Verify(FConfig.GetEntityValue<string>(defaultDocumentPath.ToString(), ConfigEntryScope.Module, out result));
				return result;
			}
			// The entry is defined first if missing because the value cannot be set on an entity
			// that does not exist.
			set
			{
				bool elementExists;
				SCTUtility.Verify(FConfig.EntityExists(defaultDocumentPath.ToString(), ConfigEntryScope.Module, out elementExists));
				if (!elementExists)
					SCTUtility.Verify(FConfig.DefineEntity(defaultDocumentPath.ToString(), string.Empty, ConfigEntryScope.Module));
				SCTUtility.Verify(FConfig.SetEntityValue(defaultDocumentPath.ToString(), value, ConfigEntryScope.Module));
			}
		}

		/// <summary>Zwraca ścieżkę do katalogu, w którym znajdują się programy narzędziowe</summary>
		public static string ExeToolsPath
		{
			get
			{
				// Zmienne tymczasowe
				string result = string.Empty;

				// Without an open server session the path is empty and no fallback is applied.
				if (!FCommonServer.CurrentSessionOpened)
					return result;

				// Pobieranie ścieżki do programów narzędziowych (DLLi EXE) na podstawie danych
				// z rejestru
				using (RegistryKey keySymfonia = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Symfonia"))
				{
					// Jeśli klucz <a>Symfonia</a> istnieje
					if (keySymfonia != null)
					{
						object value = keySymfonia.GetValue("eToolsPath");
						if (value != null)
							result = value.ToString();
						// A trailing separator is added so callers can append a file name
						// directly.
						if (!string.IsNullOrEmpty(result))
							if (!result.EndsWith(Path.DirectorySeparatorChar.ToString()))
								result += Path.DirectorySeparatorChar;
					}
				}

				// A missing or blank registry value falls back to a fixed installation path.
				if (string.IsNullOrWhiteSpace(result))
				{
					result = @"C:\Program Files (x86)\Sage\Symfonia MySQL\MySQL Server 5.5\bin\";
				}
				return result;
			}
		}


		/// <summary>
		/// Funkcja zapisuje plik oraz uruchamia przypisaną mu aplikację
		/// </summary>
		/// <param name="source">Strumień z plikiem</param>
		/// <param name="fileName">Nazwa pliku</param>
		/// <returns>Wynik operacji</returns>
		public static IResult PreviewData(Stream source, string fileName)
		{
			CResult result = new CResult("FileTools.PreviewData");
			
			// 248 characters is kept as the upper bound for the temporary path; longer names are
			// cut before the extension, so "…long.pdf" keeps ".pdf".
			int maxCharInPath = 248;

			try
			{
				if (source != null && fileName != null)
				{
					// Tworzenie pliku tymczasowego
					string tempFilePath = Path.Combine(Path.GetTempPath(), fileName.Replace("\\", "_").Replace("/", "_").Replace(" ", "_"));
					bool retryTemp;
					if (tempFilePath.Length > maxCharInPath)
					{
						string extension = Path.GetExtension(tempFilePath);
						tempFilePath = tempFilePath.Substring(0, maxCharInPath - extension.Length) + extension;
					}

					// retryTemp is true only after a successful copy; any failure of the first
					// attempt, such as a locked file, is swallowed and a second attempt is made.
					retryTemp = false;
					try
					{
						using (FileStream fileStream = new FileStream(tempFilePath, FileMode.Create))
						{
							StreamUtilities.CopyStream(source, fileStream);
							retryTemp = true;
						}
					}
					catch (Exception) { }

					if (!retryTemp)
					{
						// Random names are generated until one does not exist yet, so the second
						// attempt gets a new, empty directory.
						string randomDirectoryPath = Path.GetTempPath();
						while (Directory.Exists(randomDirectoryPath))
							randomDirectoryPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

						Directory.CreateDirectory(randomDirectoryPath);
						// In the retry directory the original file name is used, without replacing
						// separators or shortening.
						tempFilePath = Path.Combine(randomDirectoryPath, fileName);

						using (FileStream fileStream = new FileStream(tempFilePath, FileMode.Create))
						{
							StreamUtilities.CopyStream(source, fileStream);
							retryTemp = true;
						}
					}

					// Uruchamianie pliku tymczasowego 
					StartProcess(tempFilePath);
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}
			return result;
		}

		/// <summary>Uruchamianie procesu</summary>
		/// <param name="filePath">Ścieżka do pliku wykonywalnego</param>
		public static void StartProcess(string filePath)
		{
			// Null or empty paths are ignored; the file is opened with the program the system
			// associates with it.
			if (filePath != null && filePath != "")
			{
				ProcessStartInfo processStartInfo = new ProcessStartInfo();
				processStartInfo.FileName = filePath;
				Process.Start(processStartInfo);
			}
		}
	}
}
