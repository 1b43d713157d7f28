namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// Interface for writing raw bytes
    /// </summary>
    public interface IWriteBytes
    {
        /// <summary>
        /// Writes raw bytes
        /// </summary>
        /// <param name="recordBytes">Record bytes.</param>
        void WriteBytes(byte[] recordBytes);
    }
}
