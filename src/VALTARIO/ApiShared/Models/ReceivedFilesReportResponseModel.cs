/*
 * Holds the report on one received transfer: its id, file name, sender email, the message sent
 * with it, and the caller's download date. Every property only stores its field. System is
 * imported for DateTime.
 */
using System;

namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Report on one received transfer: its sender, message and the caller's download date.
    /// </summary>
    public class ReceivedFilesReportResponseModel
    {
        private string _transferId;
        private string _fileName;
        private string _senderEmail;
        private string _recipMessage;
        /// <summary>
        /// The field is nullable so that "not downloaded" is a distinct value rather than
        /// DateTime.MinValue. Readers must check HasValue first, because reading Value when it is
        /// null throws InvalidOperationException.
        /// </summary>
        private DateTime? _downloadDate;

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
        public string senderEmail
        {
            get
            {
                return _senderEmail;
            }
            set
            {
                _senderEmail = value;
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
        /// <summary>
        /// Null while the caller has not downloaded the file.
        /// </summary>
        public DateTime? downloadDate
        {
            get
            {
                return _downloadDate;
            }
            set
            {
                _downloadDate = value;
            }
        }
    }
}
