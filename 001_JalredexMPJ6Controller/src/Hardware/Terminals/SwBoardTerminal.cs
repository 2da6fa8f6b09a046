using System;

namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    public class SwBoardTerminal : TerminalBase
    {
        // Bit: 0-15 ==> teams 1-16
        public UInt32 ConnectedToTeams { get; set; }

        public SwBoardTerminal(NortaTra.ENUM_TERMINALS id, int number)
            : base(id, number)
        {
            // By default no team is connected to the terminal
            ConnectedToTeams = 0;
        }
    }
}
