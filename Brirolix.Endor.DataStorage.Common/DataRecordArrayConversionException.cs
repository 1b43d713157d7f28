/*
 * Signals that data could not be converted to the latest format; each constructor fixes the
 * message prefix, and the two-argument one also keeps the underlying cause.
 */
using System;
using System.Runtime.Serialization;

namespace Brirolix.Endor.DataStorage.Common
{
    [Serializable]
    public class DataRecordArrayConversionException : Exception
    {
        public DataRecordArrayConversionException() :
            base("Problem with converting data to the latest format")
        {
        }

        public DataRecordArrayConversionException(string message) : 
            base($"Problem with converting data to the latest format: {message}")
        {
        }

        public DataRecordArrayConversionException(string message, Exception innerException) : 
            base($"Problem with converting data to the latest format: {message}", innerException)
        {
        }

        /// <summary>
        /// Used by runtime serialization of the [Serializable] type; it restores the saved message
        /// without adding the prefix again.
        /// </summary>
        protected DataRecordArrayConversionException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }
    }
}
