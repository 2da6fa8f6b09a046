/*
 * Internal exception with only a parameterless constructor. It carries no message or data beyond
 * its type.
 */
using System;

namespace NortaTra
{
    internal class MPJ6_NoResponseException : Exception
    {
        public MPJ6_NoResponseException()
        {
        }
    }
}
