/*
 * Plain terminal with no team-connection mask, built from id and number.
 */
namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    public class StudentTerminal : TerminalBase
    {
        public StudentTerminal(NortaTra.ENUM_TERMINALS id, int number)
            : base(id, number)
        {
        }
    }
}
