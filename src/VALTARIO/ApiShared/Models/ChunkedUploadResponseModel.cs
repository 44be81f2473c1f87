namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Answer to one chunk of an upload: the transfer it belongs to and how far it has got.
    /// </summary>
    public class ChunkedUploadResponseModel
    {
        private string _transferId;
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
        /// <summary>
        /// The bytes held for the transfer so far, which is also the offset of the next chunk.
        /// </summary>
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
