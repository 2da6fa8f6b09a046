/*
 * Numbers the amplifier parameters 0 to 4 in declaration order, from AMP_VOLUME to AMP_POWER_ON.
 */
using FTD2XX_NET;

namespace NortaTra.DeviceCommands
{
    /*-----------------------------------*/
    /*  Definition amplifier parameters. */
    /*-----------------------------------*/
    internal enum ENUM_AMPLIFIER_PARAMS
    {
        AMP_VOLUME = 0,
        AMP_INPUT,
        AMP_TONE,
        AMP_STATUS,
        AMP_POWER_ON
    }

}
