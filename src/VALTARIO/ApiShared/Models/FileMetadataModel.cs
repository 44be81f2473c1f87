/*
 * Holds a file's name and its size in bytes as a long, so sizes beyond the int range fit. Both
 * properties only read and write their fields, with no checks.
 */
namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// Name and size of a downloaded file.
    /// </summary>
    public class FileMetadataModel
    {
        private string _fileName;
        private long _bytes;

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
