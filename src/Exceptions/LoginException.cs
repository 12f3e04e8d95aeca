/*
 * Defines a public serializable exception for login failures, whose constructors hand a message
 * and an optional inner exception to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace TelviRa.Exceptions
{
    [Serializable]
    public class LoginException : Exception
    {
        public LoginException()
        {
        }

        public LoginException(string message) : base(message)
        {
        }

        public LoginException(string message, Exception inner) : base(message, inner)
        {
        }

        protected LoginException(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
