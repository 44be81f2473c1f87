/*
 * Carries one user's details for a folder as a plain data holder: each public property reads and
 * writes its own private backing field with no checks, so values come back exactly as set and
 * nothing is derived or shared between members.
 */
namespace VALTARIO.ApiShared.Models
{
    public class FolderUserResponseModel
    {
        private string _userName;
        private int _userID;
        private string _accessRole;
        private string _emailAddress;

        /// <summary>
        /// Kept apart from the other fields but handled the same way; as an int it reads 0 until
        /// set, as does the user ID.
        /// </summary>
        private int _userAccessID;

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }
        public int UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                _userID = value;
            }
        }
        public string accessRole
        {
            get
            {
                return _accessRole;
            }
            set
            {
                _accessRole = value;
            }
        }
        public string emailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
            }
        }
        public int UserAccessID
        {
            get
            {
                return _userAccessID;
            }
            set
            {
                _userAccessID = value;
            }
        }
    }
}
