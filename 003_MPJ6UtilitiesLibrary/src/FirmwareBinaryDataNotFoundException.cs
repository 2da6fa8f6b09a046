/*
 * Distinct exception type, so a catch clause can target this case without reading the message
 * text.
 */
using System;

namespace MPJ6UtilitiesLibrary
{
    public class FirmwareBinaryDataNotFoundException : Exception
    {
        /// <summary>
        /// Without a message, Message falls back to the default text that Exception supplies.
        /// </summary>
        public FirmwareBinaryDataNotFoundException()
        {
        }

        public FirmwareBinaryDataNotFoundException(string message)
            : base(message)
        {
        }

        public FirmwareBinaryDataNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
