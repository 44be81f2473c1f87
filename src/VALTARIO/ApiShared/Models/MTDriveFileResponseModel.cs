/*
 * Describes one file entry with its size, names, transfer ID, upload time, status, removal flag
 * and uploader. Every property is a direct pass-through to its private field, with no validation,
 * conversion or coupling between members, so callers can fill and read it in any order.
 */
using System;

namespace VALTARIO.ApiShared.Models
{
    public class MTDriveFileResponseModel
    {
        /// <summary>
        /// Held as a long, so values past the int range of about 2.1 billion fit without overflow;
        /// it reads 0 until set.
        /// </summary>
        private long _bytes;
        private string _fileName;
        private string _folderName;
        private string _transferId;
        /// <summary>
        /// DateTime is a value type, so an upload date that was never assigned reads
        /// DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _uploadDate;
        private string _status;
        /// <summary>
        /// Reads false until set, while each string field reads null until set.
        /// </summary>
        private bool _removed;
        private string _uploadedBy;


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
        public DateTime uploadDate
        {
            get
            {
                return _uploadDate;
            }
            set
            {
                _uploadDate = value;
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
        public string uploadedBy
        {
            get
            {
                return _uploadedBy;
            }
            set
            {
                _uploadedBy = value;
            }
        }
    }
}
