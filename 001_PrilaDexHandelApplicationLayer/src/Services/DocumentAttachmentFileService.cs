/*
 * Moves document attachments between the user's disk and the program. Files picked in an open-file
 * dialog are checked for allowed format and size, then wrapped as new DocumentAttachment objects
 * that point at the file on disk. Stored attachments are reloaded with their binary content from
 * the repository and written into a chosen folder. A single in-memory attachment can also be
 * written to the temp folder and handed to the process wrapper. Problems are reported through the
 * message service rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.Dictionaries;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class DocumentAttachmentFileService : IDocumentAttachmentFileService
    {
        private readonly IShowMessage messageService;
        private readonly IFileWrapper fileWrapper;
        private readonly IPathWrapper pathWrapper;
        private readonly IProcessWrapper processWrapper;
        private readonly IDateTimeWrapper dateTimeWrapper;
        private readonly ILoginService loginService;

        private readonly IDocumentAttachmentsRepository attachmentsRepository;

        private const string BigFileWarning = "Plik: \"{0}\" przekracza {1}MB.";
        private const string FileTooBigError = "Plik: \"{0}\" jest za duży i nie zostanie zapisany. Maksymalny rozmiar pliku to {1}MB.";
        private const string FilesSavedMessage = "Poprawnie zapisano {0} z {1} załączników.";  
        
        /// <summary>
        /// Limits compared as bytes via ToBytes: 25 MB is 26,214,400 bytes and 5 MB is 5,242,880.
        /// The comparisons use a strict greater-than, so a file of exactly 25 MB is accepted.
        /// </summary>
        private const int MaxAttachmentSizeInMb = 25;
        private const int WarningAttachmentSizeInMb = 5;

        private const int BytesInMegabyte = 1048576;
        public DocumentAttachmentFileService(IShowMessage messageService, IFileWrapper fileWrapper, IPathWrapper pathWrapper,
            IProcessWrapper processWrapper, IDateTimeWrapper dateTimeWrapper, ILoginService loginService, IDocumentAttachmentsRepository attachmentsRepository)
        {
            this.messageService = messageService;
            this.fileWrapper = fileWrapper;
            this.pathWrapper = pathWrapper;
            this.processWrapper = processWrapper;
            this.dateTimeWrapper = dateTimeWrapper;
            this.loginService = loginService;
            this.attachmentsRepository = attachmentsRepository;
        }

        public void SaveAttachmentsToDisk(ICollection<DocumentAttachment> attachments)
        {
            var dialog = new FolderBrowserDialog();
            // A cancelled folder choice returns without showing the summary message.
            if (dialog.ShowDialog() != DialogResult.OK) return;
            
            var attachmentsCount = attachments.Count;
            int savedFilesCount = 0;
            foreach (var attachment in attachments)
            {
                // An Id of 0 means the attachment has not been stored yet. There is no binary to
                // reload, so it is skipped and excluded from the saved count.
                if (IsAttachmentNotFromDatabase(attachment))
                {
                    string toLogMessage = "Nie można zapisać pliku " + attachment.FileName;
                    messageService.ShowWarning("Wybrany plik nie znajduje się jeszcze w bazie danych", toLogMessage);
                    continue;
                }

                var attachmentFromDatabase = attachmentsRepository.GetAttachmentWithBinaryById(attachment.Id);
                // The binary is reloaded by Id rather than taken from the passed object.
                // Path.GetFileName drops any directory part so the file lands directly in the
                // chosen folder.
                fileWrapper.WriteAllBytes(Path.Combine(dialog.SelectedPath, Path.GetFileName(attachment.FileName)), attachmentFromDatabase.File);
                savedFilesCount++;
            }

            messageService.ShowMessage(string.Format(FilesSavedMessage, savedFilesCount, attachmentsCount));
        }

        public void OpenAttachmentWithDefaultApp(DocumentAttachment attachment)
        {
            // Unlike SaveAttachmentsToDisk, this writes attachment.File as held in memory, so the
            // caller must already have the binary loaded.
            string tempPath = pathWrapper.Combine(pathWrapper.GetTempPath(), Path.GetFileName(attachment.FileName));
            fileWrapper.WriteAllBytes(tempPath, attachment.File);
            processWrapper.Start(tempPath);
        }

        public IEnumerable<DocumentAttachment> GetAttachmentsFromDisk()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };

            // A cancelled dialog yields null, while a dialog whose files were all rejected yields
            // an empty list.
            if (dlg.ShowDialog() != true) return null;

            var missingFileFormatMessage = string.Empty;
            var missingFileFormatPaths = new List<string>();
            bool missingFileFormat = false;
            var attachments = new List<DocumentAttachment>();
            foreach (string path in dlg.FileNames)
            {
                // CheckIfFormatIsOk resets the message on each call. A non-empty message means the
                // check itself failed, so that file gets its own error. An empty message with a
                // false result means the format is forbidden, and the file joins the single
                // summary shown after the loop.
                if (!CheckIfFormatIsOk(Path.GetExtension(path), out missingFileFormatMessage))
                {
                    if (missingFileFormatMessage != string.Empty)
                    {
                        messageService.ShowError(missingFileFormatMessage);
                        continue;
                    }

                    missingFileFormat = true;
                    missingFileFormatPaths.Add(Path.GetFileName(path));
                   
                    continue;

                }

                var fileInfo = new FileInfo(path);
                if (fileInfo.Length > ToBytes(MaxAttachmentSizeInMb))
                {
                    messageService.ShowError(string.Format(FileTooBigError, Path.GetFileName(path), MaxAttachmentSizeInMb));
                    continue;
                }
                
                // Files between 5 MB and 25 MB get a warning but are still added.
                if (fileInfo.Length > ToBytes(WarningAttachmentSizeInMb))
                {
                    messageService.ShowWarning(string.Format(BigFileWarning, Path.GetFileName(path), WarningAttachmentSizeInMb));
                }
                // No bytes are read here. TemporaryFilePath keeps the source path, and Id is left
                // unset, so SaveAttachmentsToDisk treats the attachment as not yet in the
                // database.
                var attachment = new DocumentAttachment
                {
                    AddTime = dateTimeWrapper.Now,
                    FileName = Path.GetFileName(path),
                    TemporaryFilePath = path,
                    UserId = loginService.CurrentUser.Id,
                    UserInfo = loginService.CurrentUser.Login ?? "",
                    State = BusinessLayer.Enums.ObjectState.New
                };

                attachments.Add(attachment);
            }
            
            if (missingFileFormat)
            {
                messageService.ShowError(PrepareAndGetFormatedErrorMessage(missingFileFormatPaths));
            }
            return attachments;
        }

        private bool IsAttachmentNotFromDatabase(DocumentAttachment attachment)
        {
            return attachment.Id == 0;
        }

        private static int ToBytes(int sizeInMegabytes)
        {
            // Example: 25 gives 25 * 1048576 = 26,214,400. The int result stays in range for the
            // sizes used here.
            return sizeInMegabytes * BytesInMegabyte;
        }

        private bool CheckIfFormatIsOk(string fileFormat, out string message)
        {
            bool formatOk = false;
            message = string.Empty;
            try
            {
                CResult fileFormatCheck = new CResult("Sprawdzanie czy format pliku jest dozwolony");

                // When FAttachments reports success, its out value decides the format. Otherwise
                // the message is set so the caller can tell a failed check from a forbidden
                // format.
                if (fileFormatCheck.Check(FAttachments.CheckIfFormatIsOk(fileFormat, out formatOk)).Success)
                    return formatOk;
                message = "Błąd przy sprawdzaniu formatu pliku";
                return formatOk;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("FileFormatChecker.CheckIfFormatIsOk()\n" + e.Message);
                message = "Błąd przy sprawdzaniu formatu pliku";
                return false;
            }
        }

        private string PrepareAndGetFormatedErrorMessage(List<string> fileNames)
        {
            try
            {
                string forbiddenFormats;
                CResult prepareNotificationMessage = new CResult("Przygotowanie i zwrócenie wiadomości");

                if (prepareNotificationMessage.Check(FAttachments.GetAllForbiddenFormatsAsString(out forbiddenFormats)).Success)
                    return string.Format("Pliki o rozszerzeniu {0} są niemożliwe do dołączenia. \nPominięte pliki: {1}.", forbiddenFormats, string.Join(", ", fileNames.Take(5)));

                return "Błąd formatowania wiadomości";
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("FileFormatChecker.PrepareAndGetFormatErrorMessage()\n" + e.Message);
                return "Błąd formatowania wiadomości";
            }
        }
    }
}
