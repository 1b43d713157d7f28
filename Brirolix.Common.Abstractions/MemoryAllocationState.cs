namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// The current state of memory allocation
    /// </summary>
    public enum MemoryAllocationState
    {
        /// <summary>
        /// The normal
        /// </summary>
        Normal,
        /// <summary>
        /// The starvation
        /// </summary>
        Starvation,
        /// <summary>
        /// The restarting
        /// </summary>
        Restarting
    }
}
