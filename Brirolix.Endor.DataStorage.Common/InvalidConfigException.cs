/*
 * An exception whose constructors all format its message as "Problem with DataHeader", followed by
 * a colon and the caller's text when one is given.
 */
using System;
using System.Runtime.Serialization;

namespace Brirolix.Endor.DataStorage.Common
{
    [Serializable]
    public class InvalidConfigException : Exception
    {
        public InvalidConfigException() :
            base("Problem with DataHeader")
        {
        }

        public InvalidConfigException(string message) : 
            base($"Problem with DataHeader: {message}")
        {
        }

        public InvalidConfigException(string message, Exception innerException) : 
            base($"Problem with DataHeader: {message}", innerException)
        {
        }

        /// <summary>
        /// Lets the [Serializable] exception be rebuilt from serialized state, keeping the stored
        /// message unchanged.
        /// </summary>
        protected InvalidConfigException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }
    }
}
