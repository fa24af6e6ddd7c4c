/*
 * Exception that carries only a message, with no inner exception.
 */
using System;

namespace Planet.Tools.FileProcessing
{
    public class FileProcessorException : Exception
    {
        public FileProcessorException(string message) : base(message) { }
    }
}
