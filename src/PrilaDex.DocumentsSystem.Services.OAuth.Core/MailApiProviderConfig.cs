using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.Services.OAuth.Core
{
	/// <summary>
	/// The OAuth client of one mail provider: the client id and secret and the scopes asked for.
	/// </summary>
	public class MailApiProviderConfig
	{
		public string ClientId { get; set; }
		public string ClientSecret { get; set; }
		public IEnumerable<string> Scopes { get; set; }
	}
}
