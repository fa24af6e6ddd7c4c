using System;

namespace LibNbt.Exceptions
{
    /// <summary>
    /// Exception representing an invalid NbtQuery object
    /// </summary>
    public class NbtQueryException : Exception
    {
        /// <summary>
        /// Instantiates an NbtQueryException object
        /// </summary>
        /// <param name="message">Message to set when thrown</param>
        public NbtQueryException(string message) : base(message)
        {
        }
    }
}
