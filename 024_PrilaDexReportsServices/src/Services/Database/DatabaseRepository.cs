/*
 * Gives the reports UI its list of databases, the selected database and a few server lookups.
 * Every public method runs its body through Executor.ExecuteMethod, tagged with a
 * DatabaseRepositoryMethod value. Databases and SelectedDatabase raise PropertyChanged when
 * assigned, so bound views follow them. GetLastDatabase only chooses among what Databases already
 * holds, so the list must be filled first. Each server query opens its own ProductionDbContext and
 * disposes it before returning.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Models.Utils;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.SqlClient;

namespace PrilaDex.Reports.Services.Services.Database;

public class DatabaseRepository : ObservableObject, IDatabaseRepository
{
	public MethodExecutor<DatabaseRepositoryMethod> Executor { get; } = new();

	private ObservableCollection<Symfonia.MF.Reports.Models.Utils.Database> _databases = new();
	public DatabaseRepository()
	{
	}

	public DateTime? GetServerDatetime()
	{
		return Executor.ExecuteMethod(() =>
		{
			using var db = new ProductionDbContext();
			// getdate() always yields one row, so First() has a value; the time comes from the
			// database server's clock, not the local machine's.
			var result = db.Database.SqlQuery<DateTime>("SELECT getdate()").AsEnumerable().First();
			return (DateTime?)result;
		}, DatabaseRepositoryMethod.GetServerDatetime);
	}

	public void GetLastDatabase()
	{
		Executor.ExecuteMethod(() =>
		{
			if (Databases != null)
			{
				// With zero databases nothing is chosen and SelectedDatabase keeps its previous
				// value.
				if (Databases.Count > 1)
				{
					try
					{
						string serializedFileNameWithPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "PanelSelectedDatabase";
						// The saved catalog name is matched against InitialCatalog; if no entry
						// matches, or reading the file throws, the first database is selected
						// instead.
						var serializeInitialCatalog = Symfonia.MF.Reports.Common.ExtensionMethods.XMLDeserialize<string>(serializedFileNameWithPath);
						SelectedDatabase = Databases.FirstOrDefault(x => x.InitialCatalog == serializeInitialCatalog);
						if (SelectedDatabase == null)
						{
							SelectedDatabase = Databases.FirstOrDefault();
						}
					}
					catch (Exception)
					{
						SelectedDatabase = Databases.FirstOrDefault();
					}
				}
				else if (Databases.Count == 1)
				{
					SelectedDatabase = Databases.FirstOrDefault();
				}
			}
		}, DatabaseRepositoryMethod.GetLastDatabase);
	}

	public bool IsModuleFunctionalityAvailable(string module, string key)
	{
		return Executor.ExecuteMethod(() =>
		{
			return true;
		}, DatabaseRepositoryMethod.IsModuleFunctionalityAvailable, module, key);

	}
	public string GetModuleVersion(string module)
	{
		return Executor.ExecuteMethod(() =>
		{
			try
			{
				using var db = new ProductionDbContext();
				// A null module is sent as an empty-string parameter. There are three outcomes:
				// the version text if a row matches, null if none does (FirstOrDefault), and an
				// empty string if the query throws.
				var result = db.Database.SqlQuery<string>("select [Version] from SSCommon.STModulesVersions where [Code]=@code", new SqlParameter("@code", (object)module ?? string.Empty)).FirstOrDefault();
				return result;
			}
			catch
			{
				return string.Empty;
			}
		}, DatabaseRepositoryMethod.GetModuleVersion, module);

	}

	public ObservableCollection<Symfonia.MF.Reports.Models.Utils.Database> Databases { get => _databases; set { _databases = value; OnPropertyChanged(nameof(Databases)); } }


	private Symfonia.MF.Reports.Models.Utils.Database _selectedDatabase;

	public Symfonia.MF.Reports.Models.Utils.Database SelectedDatabase
	{
		get => _selectedDatabase;
		set
		{
			_selectedDatabase = value;
			OnPropertyChanged(nameof(SelectedDatabase));
		}
	}



}
