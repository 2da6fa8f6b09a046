/*
 * Exception type for a failed update checksum, with the three usual constructors passing message
 * and inner exception to Exception.
 */
using System;

namespace Jalredex.MPJ6Controller.Internet.Updates
{
    public class InvalidChecksumException : Exception
    {
        public InvalidChecksumException()
        {
        }

        public InvalidChecksumException(string message)
            : base(message)
        {
        }

        public InvalidChecksumException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
