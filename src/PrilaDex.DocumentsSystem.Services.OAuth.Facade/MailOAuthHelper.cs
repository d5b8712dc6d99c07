using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using PrilaDex.DocumentsSystem.Services.OAuth.Core;
using PrilaDex.DocumentsSystem.Services.OAuth.Senders;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services.OAuth.Facade
{
	/// <summary>
	/// Sends mail of the hosts that have an OAuth provider through the provider's mail API.
	/// </summary>
	public static class MailOAuthHelper
	{
		/// <summary>
		/// The OAuth provider of each SMTP host name, from the program's settings: Gmail ("smtp.gmail.com", sent through
		/// the Gmail API) where "MailOAuth:Gmail:ClientId" and "MailOAuth:Gmail:ClientSecret" give its OAuth client;
		/// without them no host has a provider and mail goes by SMTP.
		/// </summary>
		public static Dictionary<string, MailApiProviderConfig> Providers { get; set; } = _ProvidersFromSettings();

		private static Dictionary<string, MailApiProviderConfig> _ProvidersFromSettings()
		{
			var providers = new Dictionary<string, MailApiProviderConfig>(StringComparer.OrdinalIgnoreCase);
			string clientId = ConfigurationManager.AppSettings["MailOAuth:Gmail:ClientId"];
			if (!string.IsNullOrWhiteSpace(clientId))
				providers["smtp.gmail.com"] = new MailApiProviderConfig
				{
					ClientId = clientId,
					ClientSecret = ConfigurationManager.AppSettings["MailOAuth:Gmail:ClientSecret"],
					Scopes = new[] { "https://www.googleapis.com/auth/gmail.send" }
				};
			return providers;
		}

		public static Task EnsureAuthorizationAsync(string smtpHost, string fromAddress)
			=> GmailApiMailSender.EnsureAuthorizedAsync(Providers[smtpHost], fromAddress, CancellationToken.None);

		public static Task SendMailWithOAuthAsync(string smtpHost, ConfigEntryScope entryScope, string email, string fromAlias, string displayName,
			string to, IEnumerable<Attachment> attachments, string subject, string body)
			=> GmailApiMailSender.SendAsync(Providers[smtpHost], string.IsNullOrEmpty(fromAlias) ? email : fromAlias, to, subject, body, attachments, CancellationToken.None);

		public static async Task SendMailWithOAuthAsync(string smtpHost, ConfigEntryScope entryScope, string email, string fromAlias, string displayName,
			string to, MailAddressCollection cc, MailAddressCollection bcc, IEnumerable<Attachment> attachments, string subject, string body)
		{
			// The copies go to the main message's recipients; each blind copy is a message of its
			// own, so no address of it shows to the others.
			var recipients = new[] { to }.Concat((cc ?? new MailAddressCollection()).Select(a => a.Address));
			await SendMailWithOAuthAsync(smtpHost, entryScope, email, fromAlias, displayName, string.Join(",", recipients), attachments, subject, body).ConfigureAwait(false);
			foreach (var address in bcc ?? new MailAddressCollection())
			{
				await SendMailWithOAuthAsync(smtpHost, entryScope, email, fromAlias, displayName, address.Address, attachments, subject, body).ConfigureAwait(false);
			}
		}
	}
}
