using System.Collections.Generic;

namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// The transfers to download together in one zip.
    /// </summary>
    public class DownloadFilesModel
    {
        private List<string> _transferIds;

        public List<string> transferIds
        {
            get
            {
                return _transferIds;
            }
            set
            {
                _transferIds = value;
            }
        }
    }
}
