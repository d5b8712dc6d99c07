using System;
using Accountancies.BusinessServices.Enums;
using Accountancies.Interfaces.ApplicationModules;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    /// <summary>
    /// Common description of a detectable module; subclasses only set its properties.
    /// </summary>
    public abstract class BaseWorker : IWorker
    {
        /// <summary>
        /// Funkcja służy do uspójnienia sposobu budowania klucza:
        /// * w klasach dziedziczących po BaseWorker do inicjalizacji właściwości Key,
        /// * w CatalogService (CreateKey)
        /// </summary>
        public static string GetWorkerKey(string productLine, string shortName)
        {
            var useProductLine = string.IsNullOrEmpty(productLine) ? string.Empty : productLine;
            var useShortName = string.IsNullOrEmpty(shortName) ? string.Empty : shortName;

            return useProductLine.Replace(" ", "") + "_" + useShortName;
        }

        #region Props

        /// <summary>
        /// Depends on ShortName, so its value changes after Normalize.
        /// </summary>
        public string Key => GetWorkerKey(ProductLine.GetRegistryBranchName().Replace(" ", ""), ShortName);

        /// <summary>
        /// Unikalny identyfikator modułu wprowadzony ze względu na moduł FKF i KIP.
        /// 
        /// Programy "Symfonia ERP FKF" i "Symfonia Finanse i Księgowość 4 - Premium" mają taki sam tytuł i 
        /// wspólną nazwę pliku wykonywalnego (amfkSQL.exe). Jedyną różnicą jest gałąź rejestru, 
        /// z której program jest uruchamiany ("Symfonia" lub "amerykan").
        /// 
        /// W asystencie spowodowałoby to, że wykrywalibyśmy tylko jeden z programów, ponieważ w internalu
        /// ich identyfikacja odbywałaby się po shortName.
        /// 
        /// Identyczny problem mamy w przypadku FKF i KIP.
        /// </summary>
        public string AppCode { get; set; }

        public string ShortName { get; set; }

        public ModuleProductLineEnum ProductLine { get; set; }
        public string FullName { get; set; }

        // ReSharper disable once InconsistentNaming
        public string ExeFileName { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Normalizacja licznych wartości w całościowy sposób, zamiast inicjalizacji pojedynczych składowych.
        /// </summary>
        public void Normalize()
        {
            // UWAGA: w CatalogService.CreateKey występuje analogiczna normalizacja dla wszystkich inputów.
            ShortName = ShortName.ToUpper();
            // Throws if ShortName or ExeFileName is still null.
            ExeFileName = ExeFileName.ToLower();
        }

        #endregion
    }
}
