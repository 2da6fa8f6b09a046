/*
 * Numbers the two projector parameters: PRP_BAUDRATE is 0 and PRP_COMMAND is 1.
 */
using FTD2XX_NET;

namespace NortaTra.DeviceCommands
{
    /*---------------------------------*/
    /*  Definition projector parameters. */
    /*---------------------------------*/
    internal enum ENUM_PROJECTOR_PARAMS
    {
        PRP_BAUDRATE = 0,
        PRP_COMMAND
    }

}
