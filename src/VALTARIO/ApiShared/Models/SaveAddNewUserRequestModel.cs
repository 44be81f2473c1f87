/*
 * Carries an add-user request for a folder and its outcome: folder, owner and role as public
 * fields, plus the invited and existing user lists, a message, and an error code and text as plain
 * get/set properties.
 */
using System.Collections.Generic;

namespace VALTARIO.ApiShared.Models
{
    public class SaveAddNewUserRequestModel
    {
        /// <summary>
        /// These three are bare fields rather than properties; they are read and written directly
        /// and start as null.
        /// </summary>
        public string folderName;
        public string ownerName;
        public string role;

        /// <summary>
        /// Both lists stay null until assigned, and their setters keep the given reference, so the
        /// caller's list and this model share one instance.
        /// </summary>
        private List<string> _inviteUsers;
        private string _message;
        private string _ErrorCode;
        private string _ErrorMessage;
        private List<string> _existingUsers;

        public List<string> inviteUsers
        {
            get
            {
                return _inviteUsers;
            }
            set
            {
                _inviteUsers = value;
            }
        }
        public string message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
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
        public List<string> existingUsers
        {
            get
            {
                return _existingUsers;
            }
            set
            {
                _existingUsers = value;
            }
        }
    }
}
