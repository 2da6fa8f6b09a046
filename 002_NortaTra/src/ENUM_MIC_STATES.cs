/*
 * Internal microphone state codes: 0 for off, 1 for on, and 2 for toggle.
 */
namespace NortaTra
{
	internal enum ENUM_MIC_STATES
	{
		MIC_OFF		= 0x00,
		MIC_ON		= 0x01,
		MIC_TGL		= 0x02
	}
}
