/*
 * Switch-board terminal for the teacher, fixed to TERMINAL_MASTER1 number 1. It adds a switch that
 * routes the microphone either to every team or back to the team the teacher is currently in.
 */
using System;

namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    public class TeacherTerminal : SwBoardTerminal
    {
        #region Properties
        public bool MicToAllTeams
        {
            get
            {
                return _micToAllTeams;
            }
            set
            {
                // Assigning the current value does nothing, so ConnectedToTeams is not rewritten
                // and no change notification is raised.
                if(_micToAllTeams != value)
                {
                    _micToAllTeams = value;
                    if(_micToAllTeams)
                    {
                        // set all bits
                        this.ConnectedToTeams = 0xFFFF;
                    }
                    else
                    {
                        // back to the team the teacher listens to now, before sending state
                        this.ConnectedToTeams = Modules.LanguageLaboratory.Team.TeamIdToTeamMask(this.TeamId);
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
            // The field is set directly, so ConnectedToTeams keeps the 0 set by the base
            // constructor and no notification is raised.
            _micToAllTeams = false;
            TeamId = NortaTra.ENUM_GROUPS.GROUP1;
        }
    }
}
