/*
 * Declares an Exception subclass with no state of its own; every constructor forwards straight to
 * Exception.
 */
using System;

namespace NortaTra
{
    public class CommunicationExcecption : Exception
    {
        public CommunicationExcecption() : base() { }
        public CommunicationExcecption(String message) : base(message) { }
        /// <summary>
        /// The caught failure becomes InnerException, so its type and stack trace survive the
        /// rethrow.
        /// </summary>
        public CommunicationExcecption(String message, Exception inner) : base(message, inner) { }
    }

}
