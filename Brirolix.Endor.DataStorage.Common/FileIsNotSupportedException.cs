/*
 * Raised when a file cannot be read as supported data, with every caller message placed after the
 * fixed text "Problem while reading a file".
 */
using System;
using System.Runtime.Serialization;

namespace Brirolix.Endor.DataStorage.Common
{
    [Serializable]
    public class FileIsNotSupportedException : Exception
    {
        public FileIsNotSupportedException() :
            base("Problem while reading a file")
        {
        }

        public FileIsNotSupportedException(string message) : 
            base($"Problem while reading a file: {message}")
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException so the original failure stays visible.
        /// </summary>
        public FileIsNotSupportedException(string message, Exception innerException) : 
            base($"Problem while reading a file: {message}", innerException)
        {
        }

        protected FileIsNotSupportedException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }
    }
}
