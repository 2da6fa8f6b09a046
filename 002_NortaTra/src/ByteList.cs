/*
 * A named list of bytes used to assemble command payloads and packets.
 */
using System.Collections.Generic;

namespace NortaTra
{
    public class ByteList : List<byte>
    {
    }
}
