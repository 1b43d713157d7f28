/*
 * Reports an error in a self-described record definition, formatting each message as "Problem in
 * self described record definition" plus an optional colon and detail.
 */
using System;
using System.Runtime.Serialization;

namespace Brirolix.Endor.DataStorage.Common
{
    [Serializable]
    public class SelfDescribedRecordException : Exception
    {
        public SelfDescribedRecordException() :
            base("Problem in self described record definition")
        {
        }

        public SelfDescribedRecordException(string message) : 
            base($"Problem in self described record definition: {message}")
        {
        }

        public SelfDescribedRecordException(string message, Exception innerException) : 
            base($"Problem in self described record definition: {message}", innerException)
        {
        }

        /// <summary>
        /// Required for deserializing this [Serializable] exception; the base constructor restores
        /// the message already prefixed when it was created.
        /// </summary>
        protected SelfDescribedRecordException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }
    }
}
