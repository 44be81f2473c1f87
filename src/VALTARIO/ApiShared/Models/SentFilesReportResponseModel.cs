using System.Collections.Generic;

namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Report on one sent transfer: whom it went to and who has downloaded it.
    /// </summary>
    public class SentFilesReportResponseModel
    {
        private string _transferId;
        private string _fileName;
        private List<string> _recipients;
        private List<string> _downloadedBy;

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
        /// Every address the file went to, members of state groups included.
        /// </summary>
        public List<string> recipients
        {
            get
            {
                return _recipients;
            }
            set
            {
                _recipients = value;
            }
        }
        public List<string> downloadedBy
        {
            get
            {
                return _downloadedBy;
            }
            set
            {
                _downloadedBy = value;
            }
        }
    }
}
