/*
 * Exception type with no members of its own, so handlers can catch this case by type alone.
 */
using System;

namespace MPJ6UtilitiesLibrary
{
    public class FirmwareVersionNotFoundException : Exception
    {
        public FirmwareVersionNotFoundException()
        {
        }

        public FirmwareVersionNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Inner keeps the original failure reachable through InnerException.
        /// </summary>
        public FirmwareVersionNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
