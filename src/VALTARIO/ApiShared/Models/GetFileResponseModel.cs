/*
 * Pairs a FileMetadataModel with a Stream by reference only. This class neither opens nor disposes
 * the stream, so reading and closing it is left to the code that uses it.
 */
using System.IO;

namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// A downloaded file: its metadata and a stream over its contents.
    /// </summary>
    public class GetFileResponseModel
    {
        private FileMetadataModel _fileMetadata;
        private Stream _fileContents;

        public FileMetadataModel fileMetadata
        {
            get
            {
                return _fileMetadata;
            }
            set
            {
                _fileMetadata = value;
            }
        }
        public Stream fileContents
        {
            get
            {
                return _fileContents;
            }
            set
            {
                _fileContents = value;
            }
        }
    }
}
