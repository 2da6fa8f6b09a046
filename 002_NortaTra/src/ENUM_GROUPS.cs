/*
 * Numbers sixteen groups from 0 to 15. GROUP_COUNT gives the bound, and GROUP_NONE is a marker
 * outside that range.
 */
namespace NortaTra
{
	public enum ENUM_GROUPS
	{
		GROUP1        = 0,
		GROUP2        = 1,
		GROUP3        = 2,
		GROUP4        = 3,
		GROUP5        = 4,
		GROUP6        = 5,
		GROUP7        = 6,
		GROUP8        = 7,
		GROUP9        = 8,
		GROUP10       = 9,
		GROUP11       = 10,
		GROUP12       = 11,
		GROUP13       = 12,
		GROUP14       = 13,
		GROUP15       = 14,
		GROUP16       = 15,

		GROUP_COUNT   = 16,
		/// <summary>
		/// 0x80 is the high bit on its own, well clear of the group numbers 0 to 15.
		/// </summary>
		GROUP_NONE    = 0x80		// 0b10000000
	}
}
