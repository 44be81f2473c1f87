using System;
using VALTARIO.ApiShared.Models;
using System.Net;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using VALTARIO.ApiClient.Exceptions;

namespace VALTARIO.ApiClient
{
    /// <summary>
    /// C# API for calling JalvoVik
    /// </summary>
    public class FileTransfer2Api : IDisposable
    {
        /// <summary>
        /// variable to store api userid
        /// </summary>
        private string _apiUser;
        /// <summary>
        /// variable to store api password
        /// </summary>
        private string _apiPassword;
        /// <summary>
        /// variable to store api endpoint
        /// </summary>
        private string _apiEndpoint;
        /// <summary>
        /// variable to store timeout in millisec
        /// </summary>
        private int _timeoutInMilliSeconds = 300 * 1000; // five minutes default.
        /// <summary>
        /// variable to store user to impersonate
        /// </summary>
        private string _impersonateUser = null;

        /// <summary>
        /// variable to store http web request
        /// </summary>
        private HttpWebRequest _req = null;
        /// <summary>
        /// variable to store http web response
        /// </summary>
        private HttpWebResponse _res = null;

        /// <summary>
        /// constructor of FileTransfer2Api
        /// </summary>
        public FileTransfer2Api()
        {
        }

        /// <summary>
        /// overloaded constructor of FileTransfer2Api
        /// </summary>
        /// <param name="impersonateUserName"></param>
        public FileTransfer2Api(string impersonateUserName)
        {
            // A null name means SetupRequest adds no ImpersonateUser header; any other value, even
            // an empty string, is sent on every request.
            _impersonateUser = impersonateUserName;
        }

        /// <summary>
        /// API to authenticate user
        /// </summary>
        /// <param name="apiURL"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="errorOnFailure"></param>
        public void Authenticate(string apiURL, string userName, string password, Boolean errorOnFailure)
        {
            // No network call is made here; wrong credentials only surface when the first request
            // is sent.
            _apiUser = userName;
            _apiPassword = password;
            _apiEndpoint = apiURL;
            // SetupRequest appends action names directly, so the endpoint must end in a slash; a
            // base ending in "api" becomes "api/" and joins as "api/received_files". A null apiURL
            // throws NullReferenceException here.
            if (_apiEndpoint.EndsWith("/") != true)
            {
                _apiEndpoint += "/";
            }
        }

        /// <summary>
        /// API to Set Option
        /// </summary>
        /// <param name="optionName"></param>
        /// <param name="optionValue"></param>
        public void SetOption(String optionName, String optionValue)
        {
            // The option name is matched case-sensitively. Any other name throws. The new value
            // applies from the next request built.
            if (optionName == "impersonateUser") _impersonateUser = optionValue;
            else throw new Exception("Invalid Option");
        }

        /// <summary>
        /// Property to set timeout
        /// </summary>
        public int TimeoutInMilliseconds
        {
            get
            {
                // SetupRequest reads this when it builds each request, so a change only affects
                // later calls.
                return _timeoutInMilliSeconds;
            }
            set
            {
                // There is no check here. HttpWebRequest.Timeout rejects negatives other than -1
                // (infinite), so a bad value fails at the next request instead.
                _timeoutInMilliSeconds = value;
            }
        }

        /// <summary>
        /// Method to get received files report
        /// </summary>
        /// <param name="transferId"></param>
        /// <returns></returns>
        public ReceivedFilesReportResponseModel ReceivedFilesReport(String transferId)
        {
            string actionName = string.Format("received_files_report?transferID={0}", transferId);
            _req = SetupRequest(actionName, "GET");
            // HttpWebRequest throws WebException for non-success status codes, so a failed call
            // never reaches deserialization.
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<ReceivedFilesReportResponseModel>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Get Sent Files Report
        /// </summary>
        /// <param name="transferId"></param>
        /// <returns></returns>
        public SentFilesReportResponseModel SentFilesReport(String transferId)
        {
            string actionName = string.Format("sent_files_report?transferId={0}", transferId);
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<SentFilesReportResponseModel>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to get file
        /// </summary>
        /// <param name="transferId"></param>
        /// <returns></returns>
        public GetFileResponseModel GetFile(String transferId)
        {
            string actionName = "Handlers/get_file.ashx?transferId=" + transferId;
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            // The body is the raw file, so the service sends the metadata as JSON in this header.
            // If the header is missing, DeserializeObject gets null and throws
            // ArgumentNullException.
            String metadata = _res.Headers["x-mt-drive-metadata"];
            var responseObj = JsonConvert.DeserializeObject<GetFileResponseModel>(metadata);
            // This stream belongs to _res. The caller must finish reading it before the next call
            // on this instance, or before Close or Dispose, because SetupRequest disposes the
            // previous response.
            responseObj.fileContents = _res.GetResponseStream();
            return responseObj;
        }

        /// <summary>
        /// Method to get files
        /// </summary>
        /// <param name="transferIds"></param>
        /// <returns></returns>
        public GetFileResponseModel GetFiles(DownloadFilesModel transferIds)
        {
            String actionName = "Handlers/get_files.ashx"; //don't need to parse response status because this is a zip file
            _req = SetupRequest(actionName, "POST");
            var requestJson = JsonConvert.SerializeObject(transferIds);
            // The request body is the JSON form of transferIds, encoded as UTF-8.
            byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(requestJson);
            _req.GetRequestStream().Write(requestBytes, 0, requestBytes.Count());
            _req.GetRequestStream().Close();
            _res = (HttpWebResponse)(_req.GetResponse());
            String metadata = _res.Headers["x-mt-drive-metadata"];
            var responseObj = JsonConvert.DeserializeObject<GetFileResponseModel>(metadata);
            // This stream has the same ownership as the one from GetFile. It stops working once
            // another request is set up or the instance is closed.
            responseObj.fileContents = _res.GetResponseStream();
            return responseObj;
        }

        /// <summary>
        /// Method to chunked upload
        /// </summary>
        /// <param name="transferId"></param>
        /// <param name="offset"></param>
        /// <param name="fileContents"></param>
        /// <param name="fileName"></param>
        /// <param name="folderID"></param>
        /// <returns></returns>
        public ChunkedUploadResponseModel ChunkedUpload(String transferId, int? offset, Stream fileContents, string fileName, string folderID)
        {
            // Only non-null arguments become query parameters. With none given, the action is
            // "chunked_upload?" with an empty query.
            var querystringParams = new List<string>();
            if (transferId != null) querystringParams.Add("transferId=" + transferId);
            // Escaping keeps spaces and separators in the name from breaking the query; "a
            // b&c.txt" is sent as "a%20b%26c.txt".
            if (fileName != null) querystringParams.Add("fileName=" + Uri.EscapeDataString(fileName));
            // The nullable int formats as plain digits, e.g. offset 1048576 gives
            // "offset=1048576".
            if (offset.HasValue) querystringParams.Add("offset=" + offset);
            if (folderID != null) querystringParams.Add("folderID=" + folderID);
            String actionName = "chunked_upload?" + string.Join("&", querystringParams.ToArray());
            _req = SetupRequest(actionName, "POST");
            // The copy starts at the stream's current Position, so the caller must position it
            // first. POST requests are chunked with no write buffering, so bytes go out while
            // copying and a large chunk is never held twice in memory.
            fileContents.CopyTo(_req.GetRequestStream());
            _req.GetRequestStream().Flush();
            // Closing the request stream ends the chunked body. It must happen before GetResponse,
            // which waits for the full request.
            _req.GetRequestStream().Close();
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<ChunkedUploadResponseModel>(responseVal);           
            return responseObj;
        }

        /// <summary>
        /// Method to chunked upload
        /// </summary>
        /// <param name="transferId"></param>
        /// <param name="offset"></param>
        /// <param name="fileContents"></param>
        /// <param name="length"></param>
        /// <param name="fileName"></param>
        /// <param name="folderID"></param>
        /// <returns></returns>
        public ChunkedUploadResponseModel ChunkedUpload(String transferId, int? offset, byte[] fileContents, long length, string fileName, string folderID = "")
        {
            // MemoryStream wraps the array without copying it. The stream cannot grow, so a length
            // larger than the array throws NotSupportedException, and a negative length throws
            // ArgumentOutOfRangeException.
            MemoryStream stream = new MemoryStream(fileContents);
            // Truncation sends only the filled part of a reused buffer: a 4 MB array holding 1000
            // bytes, with length 1000, uploads 1000 bytes.
            stream.SetLength(length);
            // With the default folderID of "", the query gets an empty "folderID=" parameter,
            // unlike passing null, which omits it.
            return ChunkedUpload(transferId, offset, stream, fileName, folderID);
        }

        /// <summary>
        /// Method to commit chunked upload
        /// </summary>
        /// <param name="transferId"></param>
        /// <param name="fileName"></param>
        /// <param name="emailRecipients"></param>
        /// <param name="stateGroupRecipients"></param>
        /// <param name="recipientMessage"></param>
        /// <returns></returns>
        public CommitChunkedUploadResponseModel CommitChunkedUpload(string transferId, string fileName, List<string> emailRecipients, List<string> stateGroupRecipients, string recipientMessage)
        {
            // Null message and recipient lists are replaced with empty values, so the JSON carries
            // "" and [] instead of null.
            if (recipientMessage == null) recipientMessage = "";
            String actionName = "commit_chunked_upload";
            _req = SetupRequest(actionName, "POST");
            if (emailRecipients == null) emailRecipients = new List<string>();
            if (stateGroupRecipients == null) stateGroupRecipients = new List<string>();
            var commitRequest = new CommitChunkedUploadRequestModel();
            commitRequest.fileName = fileName;
            commitRequest.transferId = transferId;
            commitRequest.emailRecipients = emailRecipients;
            commitRequest.stateGroupRecipients = stateGroupRecipients;
            commitRequest.recipMessage = recipientMessage;
            // The commit details go in a JSON body, not the query string, so recipient lists of
            // any size fit.
            var requestJson = JsonConvert.SerializeObject(commitRequest);
            byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(requestJson);
            _req.GetRequestStream().Write(requestBytes, 0, requestBytes.Length);
            _req.GetRequestStream().Flush();
            _req.GetRequestStream().Close();
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<CommitChunkedUploadResponseModel>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to positioning files
        /// </summary>
        /// <param name="transferId"></param>
        /// <param name="fileName"></param>
        /// <param name="moverLocationName"></param>
        /// <returns></returns>
        public CommitChunkedUploadResponseModel CommitMoverUpload(string transferId, string fileName, string moverLocationName)
        {
            // Uri.EscapeDataString throws ArgumentNullException if fileName or moverLocationName
            // is null.
            String actionName = "commit_mover_upload?transferId=" + transferId
                + "&fileName=" + Uri.EscapeDataString(fileName)
                + "&moverLocationName=" + Uri.EscapeDataString(moverLocationName);
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<CommitChunkedUploadResponseModel>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to upload from drive for specific file and folder name
        /// </summary>
        /// <param name="transferId"></param>
        /// <param name="fileName"></param>
        /// <param name="folderName"></param>
        /// <param name="mtDriveEmailAddress"></param>
        /// <returns></returns>
        public CommitChunkedUploadResponseModel CommitMtDriveUpload(string transferId, string fileName, string folderName, 
            string mtDriveEmailAddress)
        {
            // Null file and folder names and owner email become empty strings before escaping, so
            // they are sent as empty values instead of throwing.
            String actionName = string.Format("commit_mt_drive_upload?fileName={0}&transferId={1}&folderName={2}&ownerEmail={3}", 
                Uri.EscapeDataString(fileName ?? ""), transferId, Uri.EscapeDataString(folderName ?? ""), Uri.EscapeDataString(mtDriveEmailAddress ?? ""));
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<CommitChunkedUploadResponseModel>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to get received files
        /// </summary>
        /// <returns></returns>
        public List<ReceivedFilesResponseModel> ReceivedFiles()
        {
            String actionName = "received_files";
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<List<ReceivedFilesResponseModel>>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to get sent files
        /// </summary>
        /// <returns></returns>
        public List<SentFilesResponseModel> SentFiles()
        {
            String actionName = "sent_files";
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<List<SentFilesResponseModel>>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to get MTdrive folder
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="ownerEmail"></param>
        /// <returns></returns>
        public MTDriveFolderResponseModel RetrieveMTDriveFolder(String folderName, String ownerEmail)
        {
            string actionName = string.Format("retrieve_folder?folderName={0}&ownerEmail={1}", Uri.EscapeDataString(folderName ?? ""), Uri.EscapeDataString(ownerEmail ?? ""));
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<MTDriveFolderResponseModel>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to retrieve folders
        /// </summary>
        /// <returns></returns>
        public List<MTDriveFolderResponseModel> RetrieveFolders()
        {
            string actionName = "retrieve_folders";
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<List<MTDriveFolderResponseModel>>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to retrieve shared folders
        /// </summary>
        /// <param name="AccessRole"></param>
        /// <returns></returns>
        public List<MTDriveFolderResponseModel> RetrieveSharedFolders(String AccessRole)
        {
            string actionName = string.Format("retrieve_shared_folders?role={0}",AccessRole);
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<List<MTDriveFolderResponseModel>>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to add new folder
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public MTDriveFolderResponseModel AddNewMTDriveFolder(String folderName)
        {
            string actionName = string.Format("create_new_folder?folderName={0}", Uri.EscapeDataString(folderName ?? ""));
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<MTDriveFolderResponseModel>(responseVal);
            return responseObj;
        }
        /// <summary>
        /// Method to add user access
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="role"></param>
        /// <param name="inviteUsers"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public SaveAddNewUserRequestModel AddUserAccess(String folderName, String role, String inviteUsers, String message)
        {
            string actionName = string.Format("add_user_access?folderName={0}&role={1}&inviteUsers={2}&message={3}", Uri.EscapeDataString(folderName ?? ""), role,
                Uri.EscapeDataString(inviteUsers ?? ""), Uri.EscapeDataString(message ?? ""));
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<SaveAddNewUserRequestModel>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to remove user access
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="ownerEmail"></param>
        /// <param name="role"></param>
        /// <param name="userEmail"></param>
        /// <returns></returns>
        public RemoveUserRequestModel RemoveUserAccess(String folderName, String ownerEmail, String role, String userEmail)
        {
            string actionName = string.Format("remove_user_access?folderName={0}&ownerEmail={1}&role={2}&userEmail={3}", Uri.EscapeDataString(folderName ?? ""),
                Uri.EscapeDataString(ownerEmail ?? ""), role, Uri.EscapeDataString(userEmail ?? ""));
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<RemoveUserRequestModel>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to get retrieved files
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="ownerEmail"></param>
        /// <returns></returns>
        public List<MTDriveFileResponseModel> RetrieveMTDriveFiles(String folderName, String ownerEmail)
        {
            string actionName = string.Format("retrieve_mt_drive_files?folderName={0}&ownerEmail={1}", Uri.EscapeDataString(folderName ?? ""), Uri.EscapeDataString(ownerEmail ?? ""));
            _req = SetupRequest(actionName, "GET");
            _res = (HttpWebResponse)(_req.GetResponse());
            string responseVal = new StreamReader(_res.GetResponseStream()).ReadToEnd();
            var responseObj = JsonConvert.DeserializeObject<List<MTDriveFileResponseModel>>(responseVal);
            return responseObj;
        }

        /// <summary>
        /// Method to setup request
        /// </summary>
        /// <param name="actionName"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        private HttpWebRequest SetupRequest(String actionName, string method)
        {
            // Authenticate must run first. Otherwise the endpoint is null, the url is just the
            // relative action name, and WebRequest.Create throws UriFormatException.
            String url = _apiEndpoint + actionName;
            // set up the request
            Close();
            _req = (HttpWebRequest)WebRequest.Create(url);
            _req.Method = method;
            // Requests always connect directly, even where a system proxy is configured.
            _req.Proxy = null; // don't look for a proxy
            if (method.ToUpper() == "POST")
            {
                // Chunked encoding lets a POST body stream out without knowing its length first.
                // Disabling write buffering keeps the body out of memory but rules out automatic
                // resend on redirects or auth challenges.
                _req.SendChunked = true;
                _req.AllowWriteStreamBuffering = false;
            }
            _req.AllowReadStreamBuffering = false; // disable buffering for large file transfers.

            // Timeout covers GetResponse and GetRequestStream. Reading and writing the streams
            // fall under ReadWriteTimeout instead.
            _req.Timeout = _timeoutInMilliSeconds;

            // The header is built by hand, so credentials go out with the first request rather
            // than after a 401 challenge. User "u" and password "p" give "u:p", encoded as "dTpw".
            // ASCII encoding turns non-ASCII characters into '?'.
            var authHeaderValue = Convert.ToBase64String(
                Encoding.ASCII.GetBytes(_apiUser + ":" + _apiPassword));
            _req.Headers["Authorization"] = "Basic " + authHeaderValue;

            if (_impersonateUser != null) _req.Headers.Add("ImpersonateUser", _impersonateUser);

            return _req;
        }

        /// <summary>
        /// Method to close request
        /// </summary>
        public void Close()
        {
            // This releases the last response and its connection. Streams handed out by GetFile or
            // GetFiles can no longer be read afterwards.
            if (_res != null) _res.Dispose();
        }

        /// <summary>
        /// Method to dispose objects
        /// </summary>
        public void Dispose()
        {
            // Disposing only releases the last response. Credentials and settings stay, so the
            // instance can keep making calls.
            Close();
        }

    }

}
