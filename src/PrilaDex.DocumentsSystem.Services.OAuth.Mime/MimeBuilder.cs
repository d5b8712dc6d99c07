using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;

namespace PrilaDex.DocumentsSystem.Services.OAuth.Mime
{
	/// <summary>
	/// Builds the MIME text of a message. System.Net.Mail writes it: the message is "sent" to a
	/// pickup folder and the written file is read back.
	/// </summary>
	public static class MimeBuilder
	{
		public static string BuildMimeWithAttachments(string fromAddress, string toAddress, string subject, string bodyText, IEnumerable<Attachment> attachments)
		{
			var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				using (var message = new MailMessage())
				{
					message.From = new MailAddress(fromAddress);
					message.To.Add(toAddress);
					message.Subject = subject;
					message.SubjectEncoding = Encoding.UTF8;
					message.Body = bodyText;
					message.BodyEncoding = Encoding.UTF8;
					message.IsBodyHtml = (bodyText ?? "").TrimStart().StartsWith("<html", StringComparison.InvariantCultureIgnoreCase);
					foreach (var attachment in attachments ?? Enumerable.Empty<Attachment>())
					{
						// An attachment sent before is read again from its start.
						if (attachment.ContentStream.CanSeek)
							attachment.ContentStream.Position = 0;
						message.Attachments.Add(attachment);
					}
					using (var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = dir })
					{
						client.Send(message);
					}
					// The attachments belong to the caller and are not disposed with the message.
					message.Attachments.Clear();
				}
				return File.ReadAllText(Directory.GetFiles(dir).Single());
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
