using System;

namespace NortaTra
{
    public class PacketFormatException : CommunicationExcecption
    {
        public PacketFormatException() : base() { }
        public PacketFormatException(String message) : base(message) { }
        public PacketFormatException(String message, Exception inner) : base(message, inner) { }
    }
}
