using System;

namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// Remoting service for both local and remote
    /// </summary>
    public interface IRemotingService : IDisposable
    {
        /// <summary>
        /// Registers the object locally or on the server
        /// </summary>
        /// <param name="objectRef">The object being registered.</param>
        /// <param name="name">The string used to access the object when calling the server.</param>
        void RegisterObject(MarshalByRefObject objectRef, string name);

        /// <summary>
        /// Gets the instance of the object specied by the URI 
        /// which is relative to the server URL.
        /// </summary>
        /// <param name="type">The type of object we are trying to fetch.</param>
        /// <param name="uri">The URI of the object to fetch.</param>
        /// <returns></returns>
        object GetObject(Type type, string uri);
    }
}
