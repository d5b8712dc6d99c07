using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Controls.Grids.Helpers;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.Interfaces.DTO.Reports;
using PrilaDex.Handel.Interfaces.Metadata.Catalogs;
using PrilaDex.Handel.Interfaces.Repositories.Reports;

namespace PrilaDex.Handel.Dal.Repositories
{
	public class RepXReportsRepository
		: IRepXReportsRepository
	{
		private readonly ITradeDbContextFactory tradeDbContextFactory;

		public RepXReportsRepository( ITradeDbContextFactory tradeDbContextFactory )
		{
			this.tradeDbContextFactory = tradeDbContextFactory;
		}

		#region Implementation of IRepXReportsRepository

		/// <summary>
		/// Sprawdza czy istnieje przynajmniej jeden raport
		/// </summary>
		/// <returns>True jeżeli tak, false jeżeli nie.</returns>
		public bool HasReports()
		{
			using ( ITradeDbContext context = tradeDbContextFactory.Create() )
			{
				string sqlQuery = @"SELECT IIF(EXISTS(SELECT TOP 1 1 FROM [HM].[Reports]), 1, 0)";
				// The query always returns exactly one row, so Single cannot fail on an empty
				// table.
				return context.Database.SqlQuery<int>( sqlQuery ).Single() == 1;
			}
		}

		/// <summary>
		/// Metoda pobierająca identyfikator raportu dla określonych parametrów.
		/// </summary>
		/// <param name="name">Nazwa raportu.</param>
		/// <param name="catalog">Identyfikator modelu obsługiwanego przez raport.</param>
		/// <param name="type">Typ raportu, zobacz <see cref="ReportTypes"/>.</param>
		/// <returns>Identyfikator raportu jeżeli takowy istnieje, w przeciwnym wypadku 0.</returns>
		public int GetReportId( string name, Guid catalog, int type )
		{
			using ( ITradeDbContext context = tradeDbContextFactory.Create() )
			{
				string sqlQuery = @"SELECT [id] FROM [HM].[Reports] WHERE [Catalog] = @catalog AND [Name] = @name AND [Type] = @type";

				// Returns 0 when no report matches; if several match, the first row's id is used.
				return context.Database.SqlQuery<int>( sqlQuery,
					new SqlParameter( "catalog", SqlDbType.UniqueIdentifier ) { Value = catalog },
					new SqlParameter( "name", SqlDbType.NVarChar ) { Value = name },
					new SqlParameter( "type", SqlDbType.Int ) { Value = type } ).FirstOrDefault();
			}
		}

		/// <summary>
		/// Metoda pobierająca raport.
		/// </summary>
		/// <param name="name">Nazwa raportu.</param>
		/// <param name="catalog">Identyfikator modelu obsługiwanego przez raport.</param>
		/// <param name="type">Typ raportu, zobacz <see cref="ReportTypes"/>.</param>
		/// <returns>Jeżeli raport istnieje obiekt raportu, w przeciwym wypadku <see langword="null"/>.</returns>
		public RepXReport GetReport( string name, Guid catalog, int type )
		{
			int reportId = GetReportId( name, catalog, type );
			// 0 is the not-found value from GetReportId.
			if ( reportId == 0 )
			{
				return null;
			}

			return GetReport( reportId );
		}

		/// <summary>
		/// Metoda pobierająca raport.
		/// </summary>
		/// <param name="reportId">Identyfikator raportu.</param>
		/// <returns>Jeżeli raporta o takim identyfikatorze nie można odnaleźć <see langword="null"/>, w przeciwnym wypadku raport.</returns>
		public RepXReport GetReport( int reportId )
		{
			using ( ITradeDbContext context = tradeDbContextFactory.Create() )
			{
				string sqlQuery = @"[HM].[ReadReportAsXML] @id";

				ReadReportAsXMLResult read = context.Database.SqlQuery<ReadReportAsXMLResult>( sqlQuery, new SqlParameter( "id", SqlDbType.Int ) { Value = reportId } ).FirstOrDefault();

				// A procedure result with no header means the report does not exist.
				if ( String.IsNullOrEmpty(read.Header ))
				{
					return null;
				}

				RepXReport report = read.Header.FromXml<RepXReport>();
				report.File = read.File;

				return report;
			}
		}

		/// <summary>
		/// Aktualizuje dane raportu.
		/// </summary>
		/// <param name="report">Raport.</param>
		/// <param name="file">Dane raportu.</param>
		/// <returns>Obiekt raportu po aktualizacji.</returns>
		public RepXReport InsertOrUpdataReport( RepXReport report, byte[] file )
		{
			string headerXml = report.ToXml();

			using ( ITradeDbContext context = tradeDbContextFactory.Create() )
			{
				string sqlQuery = @"[HM].[UpdateReportFromXML] @header, @file";

				ReadReportAsXMLResult read = context.Database.SqlQuery<ReadReportAsXMLResult>( sqlQuery,
					new SqlParameter( "header", SqlDbType.Xml ) { Value = headerXml },
					new SqlParameter( "file", SqlDbType.VarBinary, file.Length + 1 ) { Value = file } ).FirstOrDefault();


				// An empty header from the procedure yields null instead of a report.
				if ( String.IsNullOrEmpty( read.Header ) )
				{
					return null;
				}
				// The returned report is rebuilt from the stored header, so database-assigned
				// values replace those passed in.
				report = read.Header.FromXml<RepXReport>();
				report.File = read.File;
				return report;
			}
		}


		/// <summary>
		/// Metoda pobierająca definicję podtypów dla wskazanego katalogu.
		/// </summary>
		/// <param name="catalog">Identyfikator modelu obsługiwanego przez raport.</param>
		/// <returns>Definicja podtypów dla wskazanego katalogu.</returns>
		public IList<RepXSubTypeDefinition> GetSubTypesDefinition( Guid catalog )
		{
			using ( ITradeDbContext context = tradeDbContextFactory.Create() )
			{
				string sqlQuery = @"[HM].[DocumentsTypes_RetrieveByCatalog] @catalog";

				return context.Database.SqlQuery<RepXSubTypeDefinition>( sqlQuery,
						new SqlParameter( "catalog", SqlDbType.UniqueIdentifier ) { Value = catalog } ).ToList();
			}
		}

		#endregion

		#region Private class

		/// <summary>
		/// Column names of the procedure results must match these property names for SqlQuery to
		/// map them.
		/// </summary>
		private class ReadReportAsXMLResult
		{
			public string Header { get; set; }

			public byte[] File { get; set; }
		}

		#endregion
	}
}
