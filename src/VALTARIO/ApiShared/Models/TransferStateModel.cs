namespace VALTARIO.ApiShared.Models
{
    /// <summary>
    /// The state of a transfer as a number and a name.
    /// </summary>
    public class TransferStateModel
    {
        private int _stateId;
        private string _stateName;

        public int stateId
        {
            get
            {
                return _stateId;
            }
            set
            {
                _stateId = value;
            }
        }
        public string stateName
        {
            get
            {
                return _stateName;
            }
            set
            {
                _stateName = value;
            }
        }
    }
}
