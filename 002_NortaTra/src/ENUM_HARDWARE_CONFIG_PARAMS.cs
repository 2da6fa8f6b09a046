/*
 * Assigns hardware configuration parameter codes 0x00 to 0x0c with no gaps. They cover board types
 * and serial number, then Wi-Fi credentials and local IP, terminal details, a power-on counter,
 * protocol version and OEM data.
 */
namespace NortaTra
{
	public enum ENUM_HARDWARE_CONFIG_PARAMS
	{
		HCP_BOARDS_TYPES                = 0x00,
		HCP_SERIAL_NUMBER				= 0x01,
		HCP_VERSION                     = 0x02,
		HCP_RESTORE_FACTORY_SETTINGS    = 0x03,
        HCP_DATETIME                    = 0x04,

        HCP_OPTIONS                     = 0x05,
        HCP_WIFI_SSID_PASSWORD          = 0x06,
        HCP_LOCAL_IP                    = 0x07,

        HCP_TERMINALS_TYPE              = 0x08,

        HCP_CONNECTED_TERMINALS         = 0x09,

        HCP_POWER_ON_COUNTER            = 0x0a,

		HCP_PROTOCOL_VERSION			= 0x0b,

		HCP_OEM_INFO					= 0x0c
    }
}
