/*
 * Exception type carrying nothing beyond Exception; its constructors pass message and cause on
 * unchanged.
 */
using System;

namespace MPJ6UtilitiesLibrary
{
    public class FirmwareXmlInfoNotFoundException : Exception
    {
        public FirmwareXmlInfoNotFoundException()
        {
        }

        public FirmwareXmlInfoNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Wrapping an underlying error here keeps its stack trace available through
        /// InnerException.
        /// </summary>
        public FirmwareXmlInfoNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
