/*
 * Numbers the output parameters 0 to 6 and the two audio outputs, plus a marker for no output.
 */
using FTD2XX_NET;

namespace NortaTra.DeviceCommands
{
    /*-------------------------------*/
    /*  Definition output parameters.*/
    /*-------------------------------*/
    public enum ENUM_OUTPUTS_PARAMS
    {
        OUP_OUTPUTS_ON = 0,
        OUP_OUTPUTS_OFF,
        OUP_OUTPUTS_TOGGLE,
        OUP_OUTPUTS_IMPULSE,
        OUP_TIMEOUT,
        OUP_STATE,
        OUP_SCREEN
    }

    public enum ENUM_AUDIO_OUTPUTS
    {
        AUDIO_OUTPUT1 = 0,
        AUDIO_OUTPUT2,
        /// <summary>
        /// 0x80 (128) matches AUDIO_INPUT_NONE, so both no-audio markers share the same value.
        /// </summary>
        AUDIO_OUTPUT_NONE = 0x80
    }

}
