/*
 * Switch-board terminal for an interpreter, built from an id and number.
 */
namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    public class InterpreterTerminal : SwBoardTerminal
    {
        public InterpreterTerminal(NortaTra.ENUM_TERMINALS id, int number)
            : base(id, number)
        {
        }
    }
}
