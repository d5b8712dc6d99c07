/*
 * Does the actual work against the archive service: uploading a backup file and listing,
 * downloading and deleting archived backups. Backups are identified by text labels made of a fixed
 * prefix plus a key and a value. Every public operation runs inside a TryAndBuy helper, which
 * turns exceptions into messages or false instead of letting them escape. SMF creates the
 * authenticated client lazily on first use, checking file-management rights and possibly creating
 * a group for the company's NIP label, and then reuses it. After a successful upload, backups
 * previously labelled Current are relabelled Past.
 */
using PrilaDex.Puchatek.AppClient;
using PrilaDex.Puchatek.AppClient.Archives;
using PrilaDex.Puchatek.AppClient.Groups;
using PrilaDex.Puchatek.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace PrilaDex.BackupOnline.Service
{
    internal class OnlineBackupWorker
    {
        /// <summary>
        /// Set by SMF only after a full successful setup. While it is false, the next SMF call
        /// rebuilds the client, so a failed setup is retried.
        /// </summary>
        private bool _init;
        private IPuchatekService _service;
        /// <summary>
        /// Called each time a client is built, so settings saved in the meantime are picked up.
        /// </summary>
        private Func<OnlineBackupServiceParameters> _params;
        private Action<OnlineBackupError, string> _error;

        public OnlineBackupWorker(Func<OnlineBackupServiceParameters> smfParametersCallback, Action<OnlineBackupError, string> errorHandler)
        {
            _init = false;
            _params = smfParametersCallback;
            _error = errorHandler;
        }

        /// <summary>
        /// Returns false instead of throwing at each failed step. The service must answer
        /// unauthenticated, the user must not be blank, the authenticated check must pass and every
        /// ManageFiles bit must be set. The client it builds is stored in _service, but _init stays
        /// false, so SMF still runs its own setup later.
        /// </summary>
        public bool CheckConnection()
        {
            return TryAndBuy(delegate() {
                OnlineBackupServiceParameters o = _params();
                _service = PuchatekService.Create(o.APIEndpoint, new SMFCallBack());
                if (!_service.CheckConnection(false).Success) return false;
                if (string.IsNullOrWhiteSpace(o.User)) return false;
                _service.SetAuthenticationCredentials(o.User, o.Password);
                _service.SetApiKey(o.AppCode);
                if (!_service.CheckConnection(true).Success) return false;
                UserPrivilege p = GetOperationResult(_service.GetUserPrivilegesForForte());
                if ((p & UserPrivilege.ManageFiles) != UserPrivilege.ManageFiles) return false;
                return true;
            });
        }

        /// <summary>
        /// Runs the full SMF setup without a NIP, so no group is created, and any failure comes
        /// back as a message and false. If a client was already set up, nothing is contacted.
        /// </summary>
        public bool CheckConnection(out string errorMessage)
        {
            return TryAndBuy(delegate () {
                IPuchatekService o = SMF(null);
                return true;
            }, out errorMessage);
        }

        public bool PublishBackupFile(string databaseName, string companyNIP, string fileName, string sourceFolder, out string errorMessage)
        {
            return CheckTryAndBuy(BackupProcess, new Tuple<string, string, string, string>(databaseName, companyNIP, fileName, sourceFolder), out errorMessage);
        }

        /// <summary>
        /// Fetches all archive items carrying the company's NIP label and keeps those whose file
        /// exists and which carry exactly one label equal to the database label. Each item's state
        /// is read as an integer from the text after the Status prefix. Any failure, including an
        /// item with no Status label, ends the loop silently and returns the items gathered so far.
        /// </summary>
        public IList<OnlineBackupItem> GetBackupItems(string databaseName, string companyNIP)
        {
            List<OnlineBackupItem> ret = new List<OnlineBackupItem>();
            TryAndBuy(delegate (Tuple<string, string, List<OnlineBackupItem>> param) {
                ArchiveResponse response = SMF(param.Item2).GetArchiveItems(PrepareGetList(param.Item2));
                string dbLabel = PrepareDatabaseLabel(param.Item1);
                string stsLabel = PrepareLabel("Status", "");
                foreach (var item in response.Data.Where(x => x.FileExists))
                {
                    if (item.TagLabels.Where(label => label.Name == dbLabel).Count() == 1)
                    {
                        // For a label ending in "Status#2", the suffix "2" is parsed and cast to
                        // OnlineBackupItemState.
                        OnlineBackupItemState status = (OnlineBackupItemState)int.Parse(item.TagLabels.Where(label => label.Name.StartsWith(stsLabel)).First().Name.Substring(stsLabel.Length));
                        param.Item3.Add(new OnlineBackupItem()
                        {
                            BackupName = item.fileName,
                            Identifier = item.ArchiveUUID,
                            PublishDate = item.CreationDate,
                            Status = status
                        });
                    }
                }
            }, new Tuple<string, string, List<OnlineBackupItem>>(databaseName, companyNIP, ret), out string _);
            return ret;
        }

        public void RemoveBackupFile(string companyNIP, OnlineBackupItem item)
        {
            TryAndBuy(delegate (Tuple<string, OnlineBackupItem> param) {
                if (!SMF(companyNIP).DeleteFile(item.Identifier))
                {
                    ParseProblem(new Exception("Problem z usunięciem pliku backupu online"));
                }
            }, new Tuple<string, OnlineBackupItem>(companyNIP, item), out string _);
        }

        /// <summary>
        /// Returns the first Current item found for the database, or null when none is found or the
        /// listing fails.
        /// </summary>
        public OnlineBackupItem? GetCurrentBackupItem(string databaseName, string companyNIP)
        {
            OnlineBackupItem? ret = null;
            TryAndBuy(delegate (Tuple<string, string> param) {
                var items = GetBackupItems(param.Item1, param.Item2).Where(item => item.Status == OnlineBackupItemState.Current);
                if (items.Count() > 0) ret = items.First();
            }, new Tuple<string, string>(databaseName, companyNIP), out string _);
            return ret;
        }

        /// <summary>
        /// Only the file-name part of BackupName is kept, so the file is written directly into
        /// targetPath, and an existing file with that name is overwritten.
        /// </summary>
        public void DownloadBackupItem(string companyNIP, OnlineBackupItem item, string targetPath)
        {
            TryAndBuy(delegate (Tuple<string, OnlineBackupItem, string> param) {
                byte[] content = SMF(param.Item1).GetFileContent(param.Item2.Identifier);
                using (FileStream stream = new FileStream(Path.Combine(targetPath, Path.GetFileName(param.Item2.BackupName)), FileMode.Create))
                {
                    stream.Write(content, 0, content.Length);
                }
            }, new Tuple<string, OnlineBackupItem, string>(companyNIP, item, targetPath), out string _);
        }

        /// <summary>
        /// Labels the new file Current, with the present time as its creation date, and sets
        /// ForceArchive with no groups. The file is opened only to read its length.
        /// </summary>
        private PutArchiveRequest PrepareUpload(string databaseName, string companyNIP, string fileName, string sourceFolder)
        {
            PutArchiveRequest ret = new PutArchiveRequest();
            ret.Labels = new List<string>();
            ret.ForceArchive = true;
            ret.Groups = new List<int>();
            ret.Labels.AddRange(PrepareBackupLabels(databaseName, companyNIP, OnlineBackupItemState.Current, DateTime.Now));
            ret.FilePath = Path.Combine(sourceFolder, fileName);
            ret.Name = fileName;
            using (FileStream stream = new FileStream(ret.FilePath, FileMode.Open, FileAccess.Read))
            {
                // A length above int.MaxValue can wrap to a negative number in this cast, and the
                // check below reports that as the Size error.
                ret.Size = (int)stream.Length;
            }
            if (ret.Size < 0)
            {
                throw new BackupWorkerException(OnlineBackupError.Size);
            }
            return ret;
        }

        /// <summary>
        /// Order matters here. The Current items are listed before the upload, so the new file is
        /// not among them. They are relabelled Past only after the upload succeeds, so a failed
        /// upload throws and leaves them Current. Each relabelled item keeps its original
        /// PublishDate as its CreatedDate.
        /// </summary>
        private void BackupProcess(Tuple<string, string, string, string> param)
        {
            IEnumerable<OnlineBackupItem> items = GetBackupItems(param.Item1, param.Item2).Where(item => item.Status == OnlineBackupItemState.Current);
            CheckOperationResult(SMF(param.Item2).UploadFileToArchive(PrepareUpload(param.Item1, param.Item2, param.Item3, param.Item4)));
            foreach (OnlineBackupItem item in items)
            {
                List<Guid> identifiers = new List<Guid>();
                identifiers.Add(item.Identifier);
                SMF(param.Item2).UpdateLabels(identifiers, PrepareBackupLabels(param.Item1, param.Item2, OnlineBackupItemState.Past, item.PublishDate));
            }
        }

        /// <summary>
        /// Builds five labels in a fixed order: NIP, database name, state as its integer value,
        /// creation date and update time. Both dates use the day-month-year_hours:minutes:seconds
        /// form.
        /// </summary>
        private List<string> PrepareBackupLabels(string databaseName, string companyNIP, OnlineBackupItemState state, DateTime date)
        {
            List<string> ret = new List<string>();
            ret.Add(PrepareNIPLabel(companyNIP));
            ret.Add(PrepareDatabaseLabel(databaseName));
            ret.Add(PrepareLabel("Status", ((int)state).ToString()));
            ret.Add(PrepareLabel("CreatedDate", date.ToString("dd-MM-yyyy_HH:mm:ss")));
            ret.Add(PrepareLabel("UpdatedDate", DateTime.Now.ToString("dd-MM-yyyy_HH:mm:ss")));
            return ret;
        }

        /// <summary>
        /// Every label is the fixed prefix followed by the key, a '#' and the value. With an empty
        /// value it serves as a prefix for matching, as GetBackupItems does for Status.
        /// </summary>
        private string PrepareLabel(string key, string value)
        {
            return $"##Sage#Backup#{key}#{value}";
        }

        private string PrepareDatabaseLabel(string databaseName)
        {
            return PrepareLabel("DatabaseName", databaseName);
        }

        private string PrepareNIPLabel(string companyNIP)
        {
            return PrepareLabel("NIP", companyNIP);
        }

        private ArchiveRequest PrepareGetList(string companyNIP)
        {
            ArchiveRequest ret = new ArchiveRequest();
            ret.LabelText = PrepareNIPLabel(companyNIP);
            return ret;
        }

        /// <summary>
        /// Minimal callback for the client: it returns no contractors and no stored config, and
        /// discards saves.
        /// </summary>
        private class SMFCallBack : ICallbackHandler
        {
            public List<ContractorRequest> GetAllContractors()
            {
                return new List<ContractorRequest>();
            }

            public IDictionary<string, string> LoadConfig()
            {
                return null;
            }

            public void SaveConfig(IDictionary<string, string> config)
            {
            }
        }

        internal class BackupWorkerException : Exception
        {
            internal OnlineBackupError Error { get; private set; }

            /// <summary>
            /// Translates the service's error code to an OnlineBackupError, and GetCodeMessage
            /// picks the message, falling back to the service's own message for codes without one.
            /// </summary>
            internal BackupWorkerException(IOperationResult errorResult) : base(OnlineBackupErrorCode.GetCodeMessage(OnlineBackupErrorCode.TranslateErrorCode(errorResult.ErrorCode),errorResult.ErrorMessage))
            {
                Error = OnlineBackupErrorCode.TranslateErrorCode(errorResult.ErrorCode);
            }

            internal BackupWorkerException(OnlineBackupError error) :base(OnlineBackupErrorCode.GetCodeMessage(error, ""))
            {
                Error = error;
            }
        }

        #region Error Handling

        /// <summary>
        /// The TryAndBuy helpers differ only in what they report. This one gives null or the
        /// exception's message, and CheckTryAndBuy also returns true when no exception occurred.
        /// The Func&lt;bool&gt; forms return the action's result, or false on an exception, and one
        /// of them discards the message.
        /// </summary>
        private void TryAndBuy<T>(Action<T> action, T parameter, out string errorMessage)
        {
            try
            {
                action(parameter);
                errorMessage = null;
            }
            catch(Exception e)
            {
                errorMessage = ParseProblem(e);
            }
        }

        private bool CheckTryAndBuy<T>(Action<T> action, T parameter, out string errorMessage)
        {
            errorMessage = null;
            try
            {
                action(parameter);
            }
            catch (Exception e)
            {
                errorMessage = ParseProblem(e);
            }
            return errorMessage is null;
        }

        private bool TryAndBuy(Func<bool> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                ParseProblem(e);
                return false;
            }
        }

        private bool TryAndBuy(Func<bool> action, out string errorMessage)
        {
            try
            {
                errorMessage = null;
                return action();
            }
            catch(Exception e)
            {
                errorMessage = ParseProblem(e);
                return false;
            }
        }

        /// <summary>
        /// For a BackupWorkerException, the message is chosen again from its error value, with the
        /// exception message as the fallback; any other exception yields its own message.
        /// </summary>
        private string ParseProblem(Exception exc)
        {
            if (exc is BackupWorkerException)
            {
                BackupWorkerException be = (BackupWorkerException)exc;
                return OnlineBackupErrorCode.GetCodeMessage(be.Error,be.Message);
            }
            else return exc.Message;
        }
        #endregion

        #region SMF

        /// <summary>
        /// On the first call only, builds the client from fresh parameters, checks unauthenticated
        /// and authenticated connectivity and requires ManageFiles. When a NIP is given and no
        /// group exists for its NIP label, it creates one with the logged-in user as member. Each
        /// failed check throws BackupWorkerException. Later calls return the cached client, so a
        /// NIP passed after setup does not create a group.
        /// </summary>
        private IPuchatekService SMF(string companyNIP)
        {
            if (!_init)
            {
                OnlineBackupServiceParameters o = _params();
                _service = PuchatekService.Create(o.APIEndpoint, new SMFCallBack());
                CheckOperationResult(_service.CheckConnection(false));
                _service.SetAuthenticationCredentials(o.User, o.Password);
                _service.SetApiKey(o.AppCode);
                CheckOperationResult(_service.CheckConnection(true));
                UserPrivilege p = GetOperationResult(_service.GetUserPrivilegesForForte());
                if ((p & UserPrivilege.ManageFiles) != UserPrivilege.ManageFiles) throw new BackupWorkerException(OnlineBackupError.InsufficientPrivileges);
                if (companyNIP != null)
                {
                    if (_service.GetAllGroupsForContractor().Where(grp => grp.Name == PrepareNIPLabel(companyNIP)).Count() == 0)
                    {
                        List<int> members = new List<int>();
                        members.Add(_service.GetLoginInfo().LoginId);
                        List<string> labels = new List<string>();
                        labels.Add(PrepareNIPLabel(companyNIP));
                        List<GroupRuleDef> rules = new List<GroupRuleDef>();
                        rules.Add(new GroupRuleDef()
                        {
                            Archived = true,
                            Operation = OperationState.INCLUDED,
                            Labels = labels,
                            Contractors = new List<long>()
                        });
                        if (!_service.CreateGroup(new GroupRequest()
                        {
                            Name = PrepareNIPLabel(companyNIP),
                            Rules = rules,
                            Members = members
                        })) { } /* Ignore Problem */
                    }
                }
                _init = true;
            }
            return _service;
        }

        private void CheckOperationResult(IOperationResult result)
        {
            if (!result.Success) throw new BackupWorkerException(result);
        }

        private T GetOperationResult<T>(IOperationResult<T> result)
        {
            CheckOperationResult(result);
            return result.Result;
        }

        #endregion
    }
}
