using System;
using System.IO;
using System.Threading.Tasks;
using Google.Apis.Util.Store;

namespace PrilaDex.DocumentsSystem.Services.OAuth.Persistence
{
	/// <summary>
	/// Keeps the OAuth tokens of one store name in a folder of the user's application data.
	/// </summary>
	public class GoogleOAuthPersistentDataStore : IDataStore
	{
		private readonly FileDataStore store;

		public GoogleOAuthPersistentDataStore(string storeName)
		{
			var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PrilaDex", "OAuth",
				string.Join("_", storeName.Split(Path.GetInvalidFileNameChars())));
			store = new FileDataStore(folder, true);
		}

		public Task StoreAsync<T>(string key, T value) => store.StoreAsync(key, value);
		public Task DeleteAsync<T>(string key) => store.DeleteAsync<T>(key);
		public Task<T> GetAsync<T>(string key) => store.GetAsync<T>(key);
		public Task ClearAsync() => store.ClearAsync();
	}
}
