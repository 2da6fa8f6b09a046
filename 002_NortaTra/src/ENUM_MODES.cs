/*
 * Two working modes. SetIndividualModeTerminalModuleCommand maps individual work to terminal
 * switch bits.
 */
namespace NortaTra
{
	public enum ENUM_MODES
	{
		MODE_NORMAL				= 0,
		MODE_INDIVIDUAL_WORK	= 1
	}
}
