/*
 * Reports a problem with a data header; the message always begins "Problem with DataHeader" and,
 * when given, the caller's text follows a colon.
 */
using System;
using System.Runtime.Serialization;

namespace Brirolix.Endor.DataStorage.Common
{
    [Serializable]
    public class InvalidHeaderException : Exception
    {
        public InvalidHeaderException() :
            base("Problem with DataHeader")
        {
        }

        public InvalidHeaderException(string message) : 
            base($"Problem with DataHeader: {message}")
        {
        }

        /// <summary>
        /// Wraps the cause as InnerException while applying the same message prefix.
        /// </summary>
        public InvalidHeaderException(string message, Exception innerException) : 
            base($"Problem with DataHeader: {message}", innerException)
        {
        }

        protected InvalidHeaderException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }
    }
}
