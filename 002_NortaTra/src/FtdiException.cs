using System;

namespace NortaTra
{
    public class FtdiException : CommunicationExcecption
    {
        public FtdiException() : base() { }
        public FtdiException(String message) : base(message) { }
        public FtdiException(String message, Exception inner) : base(message, inner) { }
    }
}
