/*
 * Sends a plain-text mail with attachments through the Gmail REST send endpoint, using an OAuth
 * user credential. Every public method first turns the sender address into a user key and gets a
 * credential from the Google authorization broker. The broker is backed by a persistent store
 * named after the client id, and the methods then request an access token. SendAsync also builds
 * the MIME text with MimeBuilder, encodes it as base64url and posts it as JSON with a bearer
 * token. The post goes through one shared static HttpClient, and any non-success status throws.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Newtonsoft.Json;

using PrilaDex.DocumentsSystem.Services.OAuth.Core;
using PrilaDex.DocumentsSystem.Services.OAuth.Mime;
using PrilaDex.DocumentsSystem.Services.OAuth.Persistence;

namespace PrilaDex.DocumentsSystem.Services.OAuth.Senders
{
	/// <summary>
	/// Wysy³anie wiadomoœci przez Gmail API (Users.Messages.Send) z za³¹cznikami.
	/// Ujednolicony wzorzec klucza: fromAddress → normalizacja LowerInvariant.
	/// </summary>
	public static class GmailApiMailSender
	{
		/// <summary>
		/// Ujednolicony klucz u¿ytkownika dla adresu (m.in. build/wizard/wysy³ka/autoryzacja pingowa).
		/// </summary>
		private static string NormalizeUserKey(string fromAddress)
		{
			return string.IsNullOrWhiteSpace(fromAddress)
				? "user"
				: fromAddress.Trim().ToLowerInvariant();
		}

		private static async Task<UserCredential> GetCredentialAsync(MailApiProviderConfig cfg, string userKey, CancellationToken ct)
		{
			var secrets = new ClientSecrets
			{
				ClientId = cfg.ClientId,
				ClientSecret = cfg.ClientSecret
			};

			// Persistent data store per clientId
			var dataStore = new GoogleOAuthPersistentDataStore("googleoauth:" + cfg.ClientId);

			// The broker looks up a token stored under the user key in the data store and, when
			// none is stored, starts the interactive authorization.
			var cred = await GoogleWebAuthorizationBroker.AuthorizeAsync(
				secrets,
				cfg.Scopes,
				string.IsNullOrEmpty(userKey) ? "user" : userKey,
				ct,
				dataStore).ConfigureAwait(false);

			return cred;
		}

		/// <summary>
		/// Legacy overload – zachowany dla wstecznej kompatybilnoœci, ale ujednolicony do wzorca z userKey.
		/// </summary>
		public static async Task EnsureAuthorizedAsync(MailApiProviderConfig cfg, CancellationToken ct)
		{
			var cred = await GetCredentialAsync(cfg, "user", ct).ConfigureAwait(false);
			var _ = await cred.GetAccessTokenForRequestAsync(cancellationToken: default).ConfigureAwait(false);
		}

		/// <summary>
		/// Preferowany autoryzacyjny ping z userKey – ujednolicony z SendAsync/build/wizard.
		/// Lightweight ping: wymusza pobranie/od œwie¿enie access_token dla danego u¿ytkownika.
		/// </summary>
		public static async Task EnsureAuthorizedAsync(MailApiProviderConfig cfg, string fromAddress, CancellationToken ct)
		{
			var key = NormalizeUserKey(fromAddress);
			var cred = await GetCredentialAsync(cfg, key, ct).ConfigureAwait(false);
			// The token itself is discarded; the call only makes the credential fetch or refresh
			// it, so a later send under the same key finds it ready.
			var _ = await cred.GetAccessTokenForRequestAsync(null, default).ConfigureAwait(false);
		}

		public static async Task SendAsync(
			MailApiProviderConfig cfg,
			string fromAddress,
			string toAddress,
			string subject,
			string bodyText,
			System.Collections.Generic.IEnumerable<System.Net.Mail.Attachment> attachments,
			CancellationToken ct)
		{
			// The key is normalized the same way as in EnsureAuthorizedAsync, so the send reuses
			// the token authorized by the ping.
			var cred = await GetCredentialAsync(cfg, NormalizeUserKey(fromAddress), ct).ConfigureAwait(false);

			var rawMime = MimeBuilder.BuildMimeWithAttachments(fromAddress, toAddress, subject, bodyText, attachments);

			// The JSON raw field takes the whole MIME message as base64url text.
			var rawB64Url = Base64UrlEncode(Encoding.UTF8.GetBytes(rawMime));

			var payload = new { raw = rawB64Url };
			var json = JsonConvert.SerializeObject(payload);

			var req = new HttpRequestMessage(HttpMethod.Post, "https://gmail.googleapis.com/gmail/v1/users/me/messages/send");
			req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await cred.GetAccessTokenForRequestAsync(cancellationToken: default).ConfigureAwait(false));
			req.Content = new StringContent(json, Encoding.UTF8, "application/json");

			// The shared client has a 60-second timeout, and ct cancels the request.
			var resp = await Http.SendAsync(req, ct).ConfigureAwait(false);
			if (!resp.IsSuccessStatusCode)
			{
				var txt = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
				// The message carries the numeric status, the reason phrase and the response body
				// for diagnosis.
				throw new InvalidOperationException($"Błąd wysyłki Gmail: {(int)resp.StatusCode} {resp.ReasonPhrase} {txt}");
			}
		}

		private static string Base64UrlEncode(byte[] data)
		{
			// For example, "ab+/cd==" becomes "ab-_cd".
			var s = Convert.ToBase64String(data) // url-safe bez '=' i bez padding znaków + 
			             .Replace('+', '-').Replace('/', '_').TrimEnd('=');
			return s;
		}

		private static HttpClient CreateHttpClient() => new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		/// <summary>
		/// This is created once at type initialization and reused by every send.
		/// </summary>
		private static readonly HttpClient Http = CreateHttpClient();
	}
}
