// Stand-in for the JalvoVik file-transfer web service, which can't be had here. It serves the
// service's endpoints on System.Net.HttpListener, one request at a time, with the accounts read
// from accounts.json and everything else held in memory. Errors are status codes with no body.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using VALTARIO.ApiShared.Models;

namespace JalvoVik
{
    /// <summary>
    /// The accounts file: users, state groups (name to member emails) and the mover folder.
    /// </summary>
    public class Accounts
    {
        public List<Account> users;
        public Dictionary<string, List<string>> stateGroups;
        public string moverFolder;
    }

    /// <summary>
    /// One user of the service.
    /// </summary>
    public class Account
    {
        public string email;
        public string name;
        public string password;
    }

    /// <summary>
    /// An uploaded file and, once committed, whom it was sent to.
    /// </summary>
    internal class Transfer
    {
        public string Id;
        public Account Owner;
        public string FileName;
        public MemoryStream Data = new MemoryStream();
        /// <summary>
        /// Null until commit_chunked_upload sends the transfer.
        /// </summary>
        public CommitChunkedUploadRequestModel Commit;
        public List<string> Recipients;
        public DateTime UploadedDate;
        public DateTime ExpireDate;
        /// <summary>
        /// Each recipient's latest download.
        /// </summary>
        public Dictionary<string, DateTime> Downloads = new Dictionary<string, DateTime>();
    }

    /// <summary>
    /// Ends a request with its status code and no body.
    /// </summary>
    internal class StatusException : Exception
    {
        public readonly HttpStatusCode Code;

        public StatusException(HttpStatusCode code)
        {
            Code = code;
        }
    }

    /// <summary>
    /// The service: its state and the endpoints of the transfer jobs.
    /// </summary>
    public partial class Service
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _path;
        private readonly Accounts _accounts;
        private readonly string _moverFolder;
        private readonly Dictionary<string, Transfer> _transfers = new Dictionary<string, Transfer>();
        private HttpListenerContext _ctx;
        private Account _caller;

        public Service(string prefix, string accountsFile)
        {
            _accounts = JsonConvert.DeserializeObject<Accounts>(File.ReadAllText(accountsFile));
            _moverFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(accountsFile)), _accounts.moverFolder);
            _listener.Prefixes.Add(prefix);
            _path = new Uri(prefix).AbsolutePath;
        }

        /// <summary>
        /// Starts listening; Serve then answers the requests.
        /// </summary>
        public void Start()
        {
            _listener.Start();
        }

        /// <summary>
        /// Stops listening, which ends Serve.
        /// </summary>
        public void Stop()
        {
            _listener.Close();
        }

        /// <summary>
        /// Answers requests one at a time until the listener stops.
        /// </summary>
        public void Serve()
        {
            while (_listener.IsListening)
            {
                try
                {
                    _ctx = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    _caller = Caller();
                    object answer = Handle(_ctx.Request.Url.AbsolutePath.Substring(_path.Length));
                    if (answer != null)
                    {
                        byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                        _ctx.Response.ContentType = "application/json";
                        _ctx.Response.OutputStream.Write(json, 0, json.Length);
                    }
                }
                catch (StatusException e)
                {
                    _ctx.Response.StatusCode = (int)e.Code;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                    _ctx.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                }
                _ctx.Response.Close();
            }
        }

        private object Handle(string action)
        {
            switch (action)
            {
                case "chunked_upload": return ChunkedUpload();
                case "commit_chunked_upload": return CommitChunkedUpload();
                case "commit_mover_upload": return CommitMoverUpload();
                case "received_files": return ReceivedFiles();
                case "sent_files": return SentFiles();
                case "received_files_report": return ReceivedFilesReport();
                case "sent_files_report": return SentFilesReport();
                case "Handlers/get_file.ashx": return GetFile();
                case "Handlers/get_files.ashx": return GetFiles();
                case "create_new_folder": return CreateNewFolder();
                case "retrieve_folder": return SharedFolder(Query("folderName"), Query("ownerEmail")).Model;
                case "retrieve_folders": return RetrieveFolders();
                case "retrieve_shared_folders": return RetrieveSharedFolders();
                case "add_user_access": return AddUserAccess();
                case "remove_user_access": return RemoveUserAccess();
                case "retrieve_mt_drive_files": return SharedFolder(Query("folderName"), Query("ownerEmail")).Files;
                case "commit_mt_drive_upload": return CommitMtDriveUpload();
                default: throw new StatusException(HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// The account of the Basic credentials, or the one its ImpersonateUser header names.
        /// </summary>
        private Account Caller()
        {
            string auth = _ctx.Request.Headers["Authorization"] ?? "";
            string[] pair = Encoding.ASCII.GetString(Convert.FromBase64String(auth.Replace("Basic ", ""))).Split(new[] { ':' }, 2);
            Account user = _accounts.users.FirstOrDefault(u => pair.Length == 2 && u.email == pair[0] && u.password == pair[1]);
            string impersonate = _ctx.Request.Headers["ImpersonateUser"];
            if (user != null && impersonate != null)
            {
                user = _accounts.users.FirstOrDefault(u => u.email == impersonate);
            }
            return user ?? throw new StatusException(HttpStatusCode.Unauthorized);
        }

        private string Query(string name)
        {
            return _ctx.Request.QueryString[name];
        }

        private T Body<T>()
        {
            return JsonConvert.DeserializeObject<T>(new StreamReader(_ctx.Request.InputStream).ReadToEnd());
        }

        private Transfer Find(string transferId)
        {
            Transfer transfer;
            if (!_transfers.TryGetValue(transferId, out transfer)) throw new StatusException(HttpStatusCode.NotFound);
            return transfer;
        }

        private Transfer Own(string transferId)
        {
            Transfer transfer = Find(transferId);
            if (transfer.Owner != _caller) throw new StatusException(HttpStatusCode.Forbidden);
            return transfer;
        }

        private bool Received(Transfer transfer)
        {
            return transfer.Recipients != null && transfer.Recipients.Contains(_caller.email);
        }

        private DateTime? DownloadDate(Transfer transfer)
        {
            DateTime date;
            return transfer.Downloads.TryGetValue(_caller.email, out date) ? date : (DateTime?)null;
        }

        private static CommitChunkedUploadResponseModel Committed(Transfer transfer, string fileName)
        {
            return new CommitChunkedUploadResponseModel { transferId = transfer.Id, fileName = fileName, bytes = transfer.Data.Length };
        }

        private object ChunkedUpload()
        {
            string transferId = Query("transferId");
            Transfer transfer = transferId == null
                ? new Transfer { Id = Guid.NewGuid().ToString("N"), Owner = _caller, FileName = Query("fileName") }
                : Own(transferId);
            long offset = Query("offset") == null ? transfer.Data.Length : long.Parse(Query("offset"));
            if (offset > transfer.Data.Length) throw new StatusException(HttpStatusCode.BadRequest);
            transfer.Data.Position = offset;
            _ctx.Request.InputStream.CopyTo(transfer.Data);
            _transfers[transfer.Id] = transfer;
            return new ChunkedUploadResponseModel { transferId = transfer.Id, bytes = transfer.Data.Length };
        }

        private object CommitChunkedUpload()
        {
            var request = Body<CommitChunkedUploadRequestModel>();
            Transfer transfer = Own(request.transferId);
            var recipients = new List<string>(request.emailRecipients);
            foreach (string group in request.stateGroupRecipients)
            {
                List<string> members;
                if (!_accounts.stateGroups.TryGetValue(group, out members)) throw new StatusException(HttpStatusCode.NotFound);
                recipients.AddRange(members);
            }
            transfer.FileName = request.fileName ?? transfer.FileName;
            transfer.Commit = request;
            transfer.Recipients = recipients.Distinct().ToList();
            transfer.UploadedDate = DateTime.Now;
            transfer.ExpireDate = transfer.UploadedDate.AddDays(14);
            return Committed(transfer, transfer.FileName);
        }

        private object CommitMoverUpload()
        {
            Transfer transfer = Own(Query("transferId"));
            string folder = Path.Combine(_moverFolder, Query("moverLocationName"));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, Query("fileName")), transfer.Data.ToArray());
            return Committed(transfer, Query("fileName"));
        }

        private object ReceivedFiles()
        {
            return _transfers.Values.Where(Received).Select(t => new ReceivedFilesResponseModel
            {
                bytes = t.Data.Length,
                fileName = t.FileName,
                transferId = t.Id,
                uploadedDate = t.UploadedDate,
                expireDate = t.ExpireDate,
                senderName = t.Owner.name,
                senderEmail = t.Owner.email,
                downloadDate = DownloadDate(t),
                removed = false,
                state = DownloadDate(t) == null
                    ? new TransferStateModel { stateId = 1, stateName = "Sent" }
                    : new TransferStateModel { stateId = 2, stateName = "Downloaded" },
                status = t.ExpireDate < DateTime.Now ? "Expired" : "Available"
            }).ToList();
        }

        private object SentFiles()
        {
            return _transfers.Values.Where(t => t.Owner == _caller && t.Commit != null).Select(t => new SentFilesResponseModel
            {
                bytes = t.Data.Length,
                fileName = t.FileName,
                transferId = t.Id,
                uploadedDate = t.UploadedDate,
                expireDate = t.ExpireDate,
                emailRecipients = t.Commit.emailRecipients,
                stateGroupRecipients = t.Commit.stateGroupRecipients
            }).ToList();
        }

        private object ReceivedFilesReport()
        {
            Transfer transfer = Find(Query("transferId"));
            if (!Received(transfer)) throw new StatusException(HttpStatusCode.Forbidden);
            return new ReceivedFilesReportResponseModel
            {
                transferId = transfer.Id,
                fileName = transfer.FileName,
                senderEmail = transfer.Owner.email,
                recipMessage = transfer.Commit.recipMessage,
                downloadDate = DownloadDate(transfer)
            };
        }

        private object SentFilesReport()
        {
            Transfer transfer = Own(Query("transferId"));
            if (transfer.Commit == null) throw new StatusException(HttpStatusCode.NotFound);
            return new SentFilesReportResponseModel
            {
                transferId = transfer.Id,
                fileName = transfer.FileName,
                recipients = transfer.Recipients,
                downloadedBy = transfer.Downloads.Keys.ToList()
            };
        }

        /// <summary>
        /// The transfer, when the caller sent it, received it or is a member of a folder holding
        /// it; a recipient's download is recorded.
        /// </summary>
        private Transfer Download(string transferId)
        {
            Transfer transfer = Find(transferId);
            if (Received(transfer))
            {
                transfer.Downloads[_caller.email] = DateTime.Now;
            }
            else if (transfer.Owner != _caller && !_folders.Any(f => IsMember(f) && f.Files.Any(file => file.transferId == transferId)))
            {
                throw new StatusException(HttpStatusCode.Forbidden);
            }
            return transfer;
        }

        /// <summary>
        /// Sends the bytes as the body, with their metadata in the x-mt-drive-metadata header.
        /// </summary>
        private object SendFile(byte[] contents, string fileName)
        {
            var metadata = new GetFileResponseModel { fileMetadata = new FileMetadataModel { fileName = fileName, bytes = contents.Length } };
            _ctx.Response.AddHeader("x-mt-drive-metadata", JsonConvert.SerializeObject(metadata,
                new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii }));
            _ctx.Response.ContentLength64 = contents.Length;
            _ctx.Response.OutputStream.Write(contents, 0, contents.Length);
            return null;
        }

        private object GetFile()
        {
            Transfer transfer = Download(Query("transferId"));
            return SendFile(transfer.Data.ToArray(), transfer.FileName);
        }

        private object GetFiles()
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (string transferId in Body<DownloadFilesModel>().transferIds)
                {
                    Transfer transfer = Download(transferId);
                    using (Stream entry = archive.CreateEntry(transfer.FileName).Open())
                    {
                        transfer.Data.WriteTo(entry);
                    }
                }
            }
            return SendFile(zip.ToArray(), "files.zip");
        }
    }
}
