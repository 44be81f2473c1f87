/*
 * Stores a folder's name, its owner's email and its FolderUserResponseModel members, each behind a
 * plain get/set property with no checks. The users list is held by reference and starts null, so
 * code that adds members must assign a list first.
 */
using System.Collections.Generic;

namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Describes one shared drive folder: its name, its owner and its members.
    /// </summary>
    public class MTDriveFolderResponseModel
    {
        private string _folderName;
        private string _ownerEmail;
        private List<FolderUserResponseModel> _users;

        public string folderName
        {
            get
            {
                return _folderName;
            }
            set
            {
                _folderName = value;
            }
        }
        public string ownerEmail
        {
            get
            {
                return _ownerEmail;
            }
            set
            {
                _ownerEmail = value;
            }
        }
        public List<FolderUserResponseModel> users
        {
            get
            {
                return _users;
            }
            set
            {
                _users = value;
            }
        }
    }
}
