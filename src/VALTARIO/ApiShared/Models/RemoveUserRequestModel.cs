/*
 * One class serves both directions. The four request fields name the folder by its name and owner
 * email, and name the access by user email and role. ErrorCode and ErrorMessage are left for the
 * answer. The error properties use PascalCase names, unlike the lowercase request ones, so a
 * serializer that goes by property name writes them under those different casings.
 */
namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Carries a request to remove one user's access to a folder and, in the same object, the error
    /// feedback sent back.
    /// </summary>
    public class RemoveUserRequestModel
    {
        private string _folderName;
        private string _ownerEmail;
        private string _role;
        private string _userEmail;
        /// <summary>
        /// Both error fields start null and nothing in this class sets them. A reader can only tell
        /// whether an error was reported by whether they were filled in.
        /// </summary>
        private string _ErrorCode;
        private string _ErrorMessage;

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
        public string role
        {
            get
            {
                return _role;
            }
            set
            {
                _role = value;
            }
        }
        public string userEmail
        {
            get
            {
                return _userEmail;
            }
            set
            {
                _userEmail = value;
            }
        }
        public string ErrorCode
        {
            get
            {
                return _ErrorCode;
            }
            set
            {
                _ErrorCode = value;
            }
        }
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                _ErrorMessage = value;
            }
        }
    }
}
