using System;

namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    public class TeacherTerminal : SwBoardTerminal
    {
        #region private fields
        private UInt32 _connectedToTeams_Backup;
        #endregion

        #region Properties
        public bool MicToAllTeams
        {
            get
            {
                return _micToAllTeams;
            }
            set
            {
                if(_micToAllTeams != value)
                {
                    _micToAllTeams = value;
                    if(_micToAllTeams)
                    {
                        // backup previous states
                        this._connectedToTeams_Backup = ConnectedToTeams;
                        // set all bits
                        this.ConnectedToTeams = 0xFFFF;
                    }
                    else
                    {
                        // restore states before sending state
                        this.ConnectedToTeams = this._connectedToTeams_Backup;
                    }
                    
                    NotifyPropertyChanged("MicToAllTeams");
                }
            }
        }
        #endregion
        #region private fields
        private bool _micToAllTeams;
        #endregion

        public TeacherTerminal():base(NortaTra.ENUM_TERMINALS.TERMINAL_MASTER1, 1)
        {
            MicOn = true;
            _micToAllTeams = false;
            TeamId = NortaTra.ENUM_GROUPS.GROUP1;
        }
    }
}
