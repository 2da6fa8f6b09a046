/*
 * Numbers the audio parameters and the eight audio inputs, plus a separate marker for no input.
 */
using FTD2XX_NET;

namespace NortaTra.DeviceCommands
{
    /*-------------------------------*/
    /*  Definition audio parameters. */
    /*-------------------------------*/
    internal enum ENUM_AUDIO_PARAMS
    {
        AUP_INPUT_GROUPS = 0,
        AUP_OUTPUT_GROUP = 1,
        AUP_INPUT_VOLUME = 2,
        AUP_SIGNAL_LEVEL = 3
    }
    public enum ENUM_AUDIO_INPUTS
    {
        AUDIO_INPUT1 = 0,
        AUDIO_INPUT2,
        AUDIO_INPUT3,
        AUDIO_INPUT4,
        AUDIO_INPUT5,
        AUDIO_INPUT6,
        AUDIO_INPUT7,
        AUDIO_INPUT8,
        /// <summary>
        /// 0x80 (128) lies well above the input indices 0–7, so it cannot collide with a real
        /// input.
        /// </summary>
        AUDIO_INPUT_NONE = 0x80
    }

}
