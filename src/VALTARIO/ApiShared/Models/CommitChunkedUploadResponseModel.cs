namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Answer to a commit: the transfer, the name it was stored under and its size.
    /// </summary>
    public class CommitChunkedUploadResponseModel
    {
        private string _transferId;
        private string _fileName;
        private long _bytes;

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
    }
}
