/*
 * Switch-board terminal fixed to TERMINAL_MASTER2, number 1.
 */
using NortaTra;

namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    public class LectorTerminal : SwBoardTerminal
    {
        public LectorTerminal() : base(ENUM_TERMINALS.TERMINAL_MASTER2, 1)
        {
        }
    }
}
