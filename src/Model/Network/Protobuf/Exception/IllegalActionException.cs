/*
 * Defines an application exception for an action that is not allowed, carrying only a message.
 */
using System;

namespace Planet.Model.Network.Protobuf.Exception
{
    public class IllegalActionException : ApplicationException
    {
        public IllegalActionException(string s) : base(s)
        {}
    }
}
