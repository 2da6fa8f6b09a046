/*
 * Builds a terminal set-switches command from a working mode rather than from raw switch bits.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetIndividualModeTerminalModuleCommand : TerminalModuleCommandBase
	{
		public SetIndividualModeTerminalModuleCommand(ENUM_MODES mode)
			: base(ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_SWITCHES,
					new ByteList() {
						ConvertModeToSwitches(mode) }, DEFAULT_RESPONSE_BYTE_COUNT)
		{ }

		/// <summary>
		/// Individual work sets both the T1INDIV and T2INDIV bits. Normal mode, and any other
		/// value, sends 0, so no switch bit is set.
		/// </summary>
		private static byte ConvertModeToSwitches(ENUM_MODES mode)
		{
			if (mode == ENUM_MODES.MODE_INDIVIDUAL_WORK)
				return (byte)(ENUM_TERMINAL_MODULE_SWITCH.T2INDIV | ENUM_TERMINAL_MODULE_SWITCH.T1INDIV);
			else
				return 0b0000;
		}
	}
}
