/*
 * Internal status parameter codes. Only the main unit status, code 0x00, is defined.
 */
namespace NortaTra
{
	internal enum ENUM_STATUS_PARAMS
	{
		STA_MAIN_UNIT_STATUS = 0x00
	}
}
