/*
 * Numbers the two board types: the DM board is 0 and the SW board is 1.
 */
namespace NortaTra
{
	public enum ENUM_BOARD_TYPE
	{
		BT_DM_BOARD		= 0,
		BT_SW_BOARD		= 1
	}
}
