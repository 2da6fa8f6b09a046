/*
 * Bit flags for sixteen teams, one bit each. All is 0xFFFF, with every team bit set, so masks
 * combine with | and can be tested with HasFlag.
 */
using System;

namespace Jalredex.MPJ6Controller.Modules.LanguageLaboratory
{
	[Flags]
	public enum TeamMask
	{
		None = 0,
		Team1 = 1 << 0,
		Team2 = 1 << 1,
		Team3 = 1 << 2,
		Team4 = 1 << 3,
		Team5 = 1 << 4,
		Team6 = 1 << 5,
		Team7 = 1 << 6,
		Team8 = 1 << 7,
		Team9 = 1 << 8,
		Team10 = 1 << 9,
		Team11 = 1 << 10,
		Team12 = 1 << 11,
		Team13 = 1 << 12,
		Team14 = 1 << 13,
		Team15 = 1 << 14,
		Team16 = 1 << 15,
		All = 0xFFFF,
	}
}
