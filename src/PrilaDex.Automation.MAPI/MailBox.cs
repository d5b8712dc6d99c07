/*
 * Builds a Simple MAPI message from the to, cc and from addresses and the attachment paths, and
 * hands it to MAPISendMail so the user's mail program sends it. The recipient, originator and file
 * descriptors are copied into unmanaged memory by _Array. Each block is recorded as a freeing
 * action when it is made, and the finally block runs them all, so memory is released whether
 * sending succeeds, is cancelled or throws. Failures are not thrown to the caller; they are
 * collected in the returned result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Symfonia.Common.Defs;

namespace PrilaDex.Automation.MAPI
{
    /// <summary>
    /// The user's mail program reached through Simple MAPI (MAPI32.DLL): a message with attachments saved as files is
    /// handed to it to send.
    /// </summary>
    public static class MailBox
    {
        /// <summary>
        /// Recipient classes of the Simple MAPI recipient descriptor: originator, main recipient
        /// and copy.
        /// </summary>
        private const int MAPI_ORIG = 0;
        private const int MAPI_TO = 1;
        private const int MAPI_CC = 2;
        /// <summary>
        /// Lets the mail program show its log-on dialog when no MAPI session is open; the result
        /// codes follow.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1;
        private const int SUCCESS_SUCCESS = 0;
        private const int MAPI_USER_ABORT = 1;

        /// <summary>
        /// Field order and types must match the native structure, because the marshaller lays the
        /// fields out in declaration order with ANSI strings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            /// <summary>
            /// Pointers to unmanaged descriptor arrays built by _Array; recipCount and fileCount
            /// say how many items each array holds.
            /// </summary>
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            /// <summary>
            /// -1 tells MAPI not to place the attachment at a character position in the body.
            /// </summary>
            public int position = -1;
            public string path;
            public string name;
            public IntPtr type;
        }

        /// <summary>
        /// Called with a zero session and window handle, so MAPI opens a session for this one call.
        /// </summary>
        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Sends the message from the address to the recipients (addresses separated by ';'), with a copy to cc when
        /// given; the attachments are the files at the paths.
        /// </summary>
        public static IResult SendMail(string from, string to, string cc, IEnumerable<string> attachmentFiles, string subject, string body)
        {
            CResult result = new CResult("MailBox.SendMail");
            var allocated = new List<Action>();
            try
            {
                var recipients = new List<MapiRecipDesc>();
                // Both ';' and ',' separate addresses and empty pieces are dropped, so "a@x; b@x;"
                // gives two recipients; each address is trimmed and prefixed with SMTP:.
                foreach (string address in (to ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    recipients.Add(new MapiRecipDesc { recipClass = MAPI_TO, name = address.Trim(), address = "SMTP:" + address.Trim() });
                foreach (string address in (cc ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    recipients.Add(new MapiRecipDesc { recipClass = MAPI_CC, name = address.Trim(), address = "SMTP:" + address.Trim() });
                // With neither a to nor a cc address the message never reaches MAPI; the exception
                // ends up in the result.
                if (recipients.Count == 0)
                    throw new ArgumentException("Brak adresu odbiorcy wiadomości.");

                var files = new List<MapiFileDesc>();
                // A null list means no attachments; each attachment's shown name is the file-name
                // part of its path.
                foreach (string path in attachmentFiles ?? new string[0])
                    files.Add(new MapiFileDesc { path = path, name = Path.GetFileName(path) });

                var message = new MapiMessage
                {
                    subject = subject,
                    noteText = body,
                    recipCount = recipients.Count,
                    recips = _Array(recipients, allocated),
                    fileCount = files.Count,
                    files = files.Count == 0 ? IntPtr.Zero : _Array(files, allocated)
                };
                // The originator is set only when a from address is given; otherwise the pointer
                // stays zero.
                if (!string.IsNullOrEmpty(from))
                    message.originator = _Array(new List<MapiRecipDesc> { new MapiRecipDesc { recipClass = MAPI_ORIG, name = from, address = "SMTP:" + from } }, allocated);

                // The message object is marshalled by the runtime for this call; only the arrays
                // it points to are built by hand.
                int error = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI, 0);
                // A user cancel becomes an OperationCanceledException and any other non-zero code
                // an InvalidOperationException carrying that code; both are caught below and added
                // to the result.
                if (error == MAPI_USER_ABORT)
                    throw new OperationCanceledException("Wysyłanie wiadomości zostało przerwane przez użytkownika.");
                if (error != SUCCESS_SUCCESS)
                    throw new InvalidOperationException("Program pocztowy (MAPI) nie wysłał wiadomości, kod błędu: " + error + ".");
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            finally
            {
                // Frees each block registered so far, in the order the blocks were made.
                foreach (Action free in allocated)
                    free();
            }
            return result;
        }

        /// <summary>The items laid out one after another in unmanaged memory (with the strings they hold, freed by the action added to the list).</summary>
        private static IntPtr _Array<T>(List<T> items, List<Action> allocated) where T : class
        {
            // Item i starts at block + i * size; for example, with a size of 24 bytes the third
            // item starts at offset 48.
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Count);
            for (int i = 0; i < items.Count; i++)
                Marshal.StructureToPtr(items[i], new IntPtr(block.ToInt64() + i * size), false);
            // The action first releases the strings StructureToPtr allocated for each item, then
            // the block itself; it reads items when it runs, so the list must still hold the same
            // count then.
            allocated.Add(() =>
            {
                for (int i = 0; i < items.Count; i++)
                    Marshal.DestroyStructure(new IntPtr(block.ToInt64() + i * size), typeof(T));
                Marshal.FreeHGlobal(block);
            });
            return block;
        }
    }
}
