using NortaTra;

namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    public class LectorTerminal : SwBoardTerminal
    {
        public LectorTerminal() : base(ENUM_TERMINALS.TR_LECTOR, 1)
        {
        }
    }
}
