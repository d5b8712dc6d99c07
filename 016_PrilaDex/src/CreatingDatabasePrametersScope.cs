using System;
using System.Collections.Generic;

namespace PrilaDex
{
    /// <summary>
    /// Scope potrzebny przy tworzeniu lub aktualizacji bazy danych. W tym miejscu będą przechowywane parametry wykorzystywane w tworzeniu bazy danych.
    /// </summary>
    public class CreatingDatabasePrametersScope : IDisposable
    {
        /// <summary>
        /// Static, shared by all threads; only one scope may be open at a time.
        /// </summary>
        private static IEnumerable<ParametersGroupData> _data;

        public CreatingDatabasePrametersScope(IEnumerable<ParametersGroupData> parameters)
        {
            // Nesting is rejected; the previous scope must be disposed first, since Dispose clears
            // the data.
            if (_data != null)
                throw new InvalidOperationException("Zagnieżdżanie parametrów tworzenia bazy jest niedozwolone.");

            _data = parameters;
        }

        public void Dispose()
        {
            _data = null;
        }

        internal static IEnumerable<ParametersGroupData> ParametersToCreate
        {
            get { return _data; }
        }
    }
}
