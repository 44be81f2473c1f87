/*
 * Holds one sent file: its size as a long, name, transfer id, upload and expiry dates, and two
 * recipient lists, each behind a plain get/set property with no checks. The dates are non-nullable
 * DateTime, so a date that was never set reads as DateTime.MinValue rather than null.
 */
using System;
using System.Collections.Generic;

namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Describes one file the caller has sent, with its dates and recipients.
    /// </summary>
    public class SentFilesResponseModel
    {
        private long _bytes;
        private string _fileName;
        private string _transferId;
        private DateTime _uploadedDate;
        /// <summary>
        /// Nothing here ties expireDate to uploadedDate, so no rule keeps the expiry later than the
        /// upload.
        /// </summary>
        private DateTime _expireDate;
        /// <summary>
        /// Email addresses and state group names are kept in separate lists, either of which may be
        /// null. A reader that wants every recipient must combine both.
        /// </summary>
        private List<string> _emailRecipients;
        private List<string> _stateGroupRecipients;

        public long bytes
        {
            get
            {
                return _bytes;
            }
            set
            {
                _bytes = value;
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
        public DateTime uploadedDate
        {
            get
            {
                return _uploadedDate;
            }
            set
            {
                _uploadedDate = value;
            }
        }
        public DateTime expireDate
        {
            get
            {
                return _expireDate;
            }
            set
            {
                _expireDate = value;
            }
        }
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
    }
}
