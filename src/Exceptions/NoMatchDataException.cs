/*
 * Defines a public serializable exception for missing match data, with the usual constructors
 * forwarding a message and an inner exception to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace TelviRa.Exceptions
{
    [Serializable]
    public class NoMatchDataException : Exception
    {
        public NoMatchDataException()
        {
        }

        public NoMatchDataException(string message) : base(message)
        {
        }

        public NoMatchDataException(string message, Exception inner) : base(message, inner)
        {
        }

        protected NoMatchDataException(SerializationInfo info, StreamingContext context)
        { }
    }
}
