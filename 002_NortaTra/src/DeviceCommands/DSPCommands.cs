/*
 * Numbers the single DSP parameter and the DSP modes, whose values run from 0 upward in
 * declaration order.
 */
using FTD2XX_NET;

namespace NortaTra.DeviceCommands
{
    /*-------------------------------*/
    /*  Definition DSP parameters.   */
    /*-------------------------------*/
    internal enum ENUM_DSP_PARAMS
    {
        DSP_MODE = 0
    }
    public enum ENUM_DSP_MODES
    {
        /// <summary>
        /// Values are implicit: NORMAL is 0, BANDPASS 1, and so on to RES_10BIT at 12, so inserting
        /// a member shifts every later mode.
        /// </summary>
        DSP_MODE_NORMAL = 0,
        DSP_MODE_BANDPASS,
        DSP_MODE_DSP_NOCHANGE,
        DSP_MODE_DSP_MUL2,
        DSP_MODE_DSP_MUL3,
        DSP_MODE_DSP_MUL4,
        DSP_MODE_DSP_RATE_DIV2,
        DSP_MODE_DSP_RATE_DIV4,
        DSP_MODE_DSP_RES_6BIT,
        DSP_MODE_DSP_RES_7BIT,
        DSP_MODE_DSP_RES_8BIT,
        DSP_MODE_DSP_RES_9BIT,
        DSP_MODE_DSP_RES_10BIT
    }

}
