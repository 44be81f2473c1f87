/*
 * Holds a commit request in five private fields behind plain get/set properties, with no checks or
 * defaults, so any of them may be left null, including the two recipient lists. The lists are
 * stored by reference, so a list that is changed after it is assigned shows the change through its
 * property.
 */
using System.Collections.Generic;

namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Sent to commit an uploaded transfer to its email and state group recipients, with a message.
    /// </summary>
    public class CommitChunkedUploadRequestModel
    {
        private string _transferId;
        private string _fileName;
        private List<string> _emailRecipients;
        private List<string> _stateGroupRecipients;
        private string _recipMessage;

        public string transferId
        {
            get
            {
                return _transferId;
            }
            set
            {
                _transferId = value;
            }
        }
        public string fileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }
        /// <summary>
        /// Direct addresses go here and state group names go in stateGroupRecipients. Neither
        /// property checks for duplicates between the two lists.
        /// </summary>
        public List<string> emailRecipients
        {
            get
            {
                return _emailRecipients;
            }
            set
            {
                _emailRecipients = value;
            }
        }
        public List<string> stateGroupRecipients
        {
            get
            {
                return _stateGroupRecipients;
            }
            set
            {
                _stateGroupRecipients = value;
            }
        }
        public string recipMessage
        {
            get
            {
                return _recipMessage;
            }
            set
            {
                _recipMessage = value;
            }
        }
    }
}
