/*
 * Holds the details of one received transfer entry: size, file name, transfer ID, sender, upload,
 * expiry and download times, removal flag, a state object and a status string. Each property
 * simply stores and returns its private field, so nothing here keeps the dates in order or keeps
 * state and status consistent with each other; whatever the caller assigns is what is read back.
 */
using System;

namespace VALTARIO.ApiShared.Models
{
    public class ReceivedFilesResponseModel
    {
        /// <summary>
        /// A long, so sizes beyond the int range fit; it reads 0 until set.
        /// </summary>
        private long _bytes;
        private string _fileName;
        private string _transferId;
        private DateTime _uploadedDate;
        /// <summary>
        /// Like the upload date this is non-nullable, so it reads DateTime.MinValue when never
        /// assigned.
        /// </summary>
        private DateTime _expireDate;
        private string _senderName;
        private string _senderEmail;
        /// <summary>
        /// The only nullable date in this model: it alone can hold null, and null is also its value
        /// until something is assigned.
        /// </summary>
        private DateTime? _downloadDate;
        private bool _removed;

        private TransferStateModel _state;

        /// <summary>
        /// Kept separately from state; neither setter updates the other, so the two can disagree if
        /// only one is assigned.
        /// </summary>
        private string _status;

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
        public string senderName
        {
            get
            {
                return _senderName;
            }
            set
            {
                _senderName = value;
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
        public bool removed
        {
            get
            {
                return _removed;
            }
            set
            {
                _removed = value;
            }
        }
        public TransferStateModel state
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }
        public string status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

    }
}
