// Stand-in for the JalvoVik service's shared drive folders: the folder endpoints of Service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VALTARIO.ApiShared.Models;

namespace JalvoVik
{
    /// <summary>
    /// A shared drive folder with its members and its files.
    /// </summary>
    internal class Folder
    {
        public MTDriveFolderResponseModel Model;
        public List<MTDriveFileResponseModel> Files = new List<MTDriveFileResponseModel>();
    }

    public partial class Service
    {
        private readonly List<Folder> _folders = new List<Folder>();
        private int _grants;

        private bool IsMember(Folder folder)
        {
            return folder.Model.users.Any(u => u.emailAddress == _caller.email);
        }

        private Folder FindFolder(string folderName, string ownerEmail)
        {
            return _folders.FirstOrDefault(f => f.Model.folderName == folderName && f.Model.ownerEmail == ownerEmail);
        }

        /// <summary>
        /// The folder, when the caller owns it or is a member of it.
        /// </summary>
        private Folder SharedFolder(string folderName, string ownerEmail)
        {
            Folder folder = FindFolder(folderName, ownerEmail) ?? throw new StatusException(HttpStatusCode.NotFound);
            if (!IsMember(folder)) throw new StatusException(HttpStatusCode.Forbidden);
            return folder;
        }

        /// <summary>
        /// A new access with the role; the user's name and id come from the accounts when it has one.
        /// </summary>
        private FolderUserResponseModel Grant(string email, string role)
        {
            int index = _accounts.users.FindIndex(u => u.email == email);
            return new FolderUserResponseModel
            {
                UserName = index < 0 ? email : _accounts.users[index].name,
                UserID = index + 1,
                accessRole = role,
                emailAddress = email,
                UserAccessID = ++_grants
            };
        }

        private object CreateNewFolder()
        {
            string folderName = Query("folderName");
            if (string.IsNullOrEmpty(folderName) || FindFolder(folderName, _caller.email) != null) throw new StatusException(HttpStatusCode.BadRequest);
            var folder = new Folder { Model = new MTDriveFolderResponseModel { folderName = folderName, ownerEmail = _caller.email } };
            folder.Model.users = new List<FolderUserResponseModel> { Grant(_caller.email, "owner") };
            _folders.Add(folder);
            return folder.Model;
        }

        private object RetrieveFolders()
        {
            return _folders.Where(f => f.Model.ownerEmail == _caller.email).Select(f => f.Model).ToList();
        }

        private object RetrieveSharedFolders()
        {
            string role = Query("role");
            return _folders.Where(f => f.Model.ownerEmail != _caller.email && f.Model.users.Any(u => u.emailAddress == _caller.email
                && (string.IsNullOrEmpty(role) || u.accessRole == role))).Select(f => f.Model).ToList();
        }

        private object AddUserAccess()
        {
            var answer = new SaveAddNewUserRequestModel
            {
                folderName = Query("folderName"),
                ownerName = _caller.name,
                role = Query("role"),
                message = Query("message"),
                inviteUsers = Query("inviteUsers").Split(',').Select(s => s.Trim()).Where(s => s != "").ToList(),
                existingUsers = new List<string>()
            };
            Folder folder = FindFolder(answer.folderName, _caller.email);
            if (folder == null)
            {
                answer.ErrorCode = "FolderNotFound";
                answer.ErrorMessage = "You have no folder named " + answer.folderName + ".";
                return answer;
            }
            foreach (string email in answer.inviteUsers)
            {
                if (folder.Model.users.Any(u => u.emailAddress == email)) answer.existingUsers.Add(email);
                else folder.Model.users.Add(Grant(email, answer.role));
            }
            return answer;
        }

        private object RemoveUserAccess()
        {
            var answer = new RemoveUserRequestModel
            {
                folderName = Query("folderName"),
                ownerEmail = Query("ownerEmail"),
                role = Query("role"),
                userEmail = Query("userEmail")
            };
            if (_caller.email != answer.ownerEmail && _caller.email != answer.userEmail) throw new StatusException(HttpStatusCode.Forbidden);
            Folder folder = FindFolder(answer.folderName, answer.ownerEmail);
            FolderUserResponseModel access = folder == null ? null
                : folder.Model.users.FirstOrDefault(u => u.emailAddress == answer.userEmail && u.accessRole == answer.role);
            if (access == null)
            {
                answer.ErrorCode = "AccessNotFound";
                answer.ErrorMessage = answer.userEmail + " has no " + answer.role + " access to that folder.";
                return answer;
            }
            folder.Model.users.Remove(access);
            return answer;
        }

        private object CommitMtDriveUpload()
        {
            Transfer transfer = Own(Query("transferId"));
            Folder folder = SharedFolder(Query("folderName"), Query("ownerEmail"));
            string fileName = string.IsNullOrEmpty(Query("fileName")) ? transfer.FileName : Query("fileName");
            folder.Files.Add(new MTDriveFileResponseModel
            {
                bytes = transfer.Data.Length,
                fileName = fileName,
                folderName = folder.Model.folderName,
                transferId = transfer.Id,
                uploadDate = DateTime.Now,
                status = "Available",
                removed = false,
                uploadedBy = _caller.email
            });
            return Committed(transfer, fileName);
        }
    }
}
