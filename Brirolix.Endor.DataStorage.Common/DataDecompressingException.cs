/*
 * Reports a failure to decompress stored data, prepending a fixed description to any caller
 * message so all instances read alike.
 */
using System;
using System.Runtime.Serialization;

namespace Brirolix.Endor.DataStorage.Common
{
    [Serializable]
    public class DataDecompressingException : Exception
    {
        public DataDecompressingException() :
            base("Problem with decompressing data")
        {
        }

        /// <summary>
        /// For example, "bad block" becomes "Problem with decompressing data: bad block"; a null
        /// message leaves just the prefix and colon.
        /// </summary>
        public DataDecompressingException(string message) : 
            base($"Problem with decompressing data: {message}")
        {
        }

        public DataDecompressingException(string message, Exception innerException) : 
            base($"Problem with decompressing data: {message}", innerException)
        {
        }

        protected DataDecompressingException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }
    }
}
