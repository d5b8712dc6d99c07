/*
 * Picks an importer from the ending of the file path, compared case-insensitively. A path ending
 * in "csv" yields a CSVFileImporter, whose constructor checks that the file exists. Null or empty
 * paths throw before any other check.
 */
using System;
using System.Data;

namespace PrilaDex.Manufacturing.Support
{
    public class TextFileImporterFactory
    {
        public TextFileImporter CreateTextFileImporter(string FilePath, DataTable data)
        {
            TextFileImporter tfi = null;

            if (string.IsNullOrEmpty(FilePath))
            {
                throw new ApplicationException("Nie wybrano pliku");
            }

                 // The ending is matched without a dot, so "datacsv" also counts.
                 if (FilePath.ToLower().EndsWith("csv"))
            {
                tfi = new CSVFileImporter(data, FilePath);
            }
            else
            {
                 if (FilePath.ToLower().EndsWith("xyz"))
                {
                }
                else
                {
                    throw new ApplicationException("Typ pliku nie wspierany");
                }
            }

            return tfi;
        }
    }
}
