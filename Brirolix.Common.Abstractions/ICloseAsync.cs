using System.Threading.Tasks;

namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// Used for closing tasks asynchronous
    /// </summary>
    public interface ICloseAsync
    {
        /// <summary>
        /// Closes the asynchronous.
        /// </summary>
        /// <returns></returns>
        Task CloseAsync();
    }
}
