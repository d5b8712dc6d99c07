/*
 * Writes a result tree to a log file, overwriting it, in UTF-16 with CRLF line ends.
 * WriteSingleResult prints a result, its exceptions and then its sub-results one level deeper.
 * WriteSingleException follows each inner exception chain.
 */
using System;
using System.IO;
using System.Text;
using Symfonia.Common.Defs;

namespace PrilaDex.Tools
{
	/// <summary>Klasa narzędzi do zapisywania pliku z wynikiem</summary>
	public static class ResultLogWriter
	{
		/// <summary>Zapisuje plik logów na podstawie zmiennej wynikowej</summary>
		/// <param name="source">Zmienna wynikowa</param>
		/// <param name="logFileName">Nazwa pliku logów</param>
		public static void WriteLogFile(Symfonia.Common.Defs.IResult source, string logFileName)
		{
			StreamWriter logsFile = null;
			try
			{
				logsFile = new StreamWriter(logFileName, false, Encoding.Unicode);
				logsFile.NewLine = "\r\n";
				WriteSingleResult(source, logsFile, "", "  - ");
				logsFile.Flush();
				logsFile.Close();
			}
			finally
			{
				if (logsFile != null)
				{
					logsFile.Close();
				}
			}
		}

		/// <summary>
		/// Each level appends newSpacer to the prefix. With "  - ", the root has no prefix, a
		/// sub-result gets "  - ", and its child gets "  -   - ". Failed results get "!!!! ".
		/// </summary>
		private static void WriteSingleResult(IResult result, StreamWriter sw, string spacer, string newSpacer)
		{
			if (result.Success)
			{
				sw.WriteLine(spacer + result.FinishedOperationDescription);
			}
			else
			{
				sw.WriteLine(spacer + "!!!! " + result.FinishedOperationDescription);
			}

			foreach (Exception exception in result.Exceptions)
			{
				// Exceptions share their result's indent, marked "** ". Inner exceptions go one
				// level deeper.
				WriteSingleException(exception, sw, spacer, newSpacer);
			}

			foreach (IResult subResult in result.Subresults)
			{
				WriteSingleResult(subResult, sw, spacer + newSpacer, newSpacer);
			}
		}

		private static void WriteSingleException(Exception exception, StreamWriter sw, string spacer, string newSpacer)
		{
			sw.WriteLine(spacer + "** " + exception.Message);
			if (exception.InnerException != null)
			{
				WriteSingleException(exception.InnerException, sw, spacer + newSpacer, newSpacer);
			}
		}
	}
}
