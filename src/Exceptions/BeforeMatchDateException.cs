/*
 * Defines a serializable exception for the before-match-date case, with the usual constructors
 * passing a message and an inner exception to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace TelviRa.Exceptions
{
    /// <summary>
    /// Declared without an access modifier, so it is internal and can only be thrown or caught
    /// inside this assembly.
    /// </summary>
    [Serializable]
    class BeforeMatchDateException : Exception
    {
        public BeforeMatchDateException()
        {
        }

        public BeforeMatchDateException(string message) : base(message)
        {
        }

        public BeforeMatchDateException(string message, Exception inner) : base(message, inner)
        {
        }

        protected BeforeMatchDateException(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
