/*
 * Signals a problem with the buffer of received data, prefixing "Problem with received data
 * buffer" to any supplied message and optionally carrying the causing exception.
 */
using System;
using System.Runtime.Serialization;

namespace Brirolix.Endor.DataStorage.Common
{
    [Serializable]
    public class ReceivedDataStorageBufferException : Exception
    {
        public ReceivedDataStorageBufferException() :
            base("Problem with received data buffer")
        {
        }

        /// <summary>
        /// "overflow" yields "Problem with received data buffer: overflow"; an empty message leaves
        /// the prefix, colon and trailing space.
        /// </summary>
        public ReceivedDataStorageBufferException(string message) : 
            base($"Problem with received data buffer: {message}")
        {
        }

        public ReceivedDataStorageBufferException(string message, Exception innerException) : 
            base($"Problem with received data buffer: {message}", innerException)
        {
        }

        protected ReceivedDataStorageBufferException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }
    }
}
