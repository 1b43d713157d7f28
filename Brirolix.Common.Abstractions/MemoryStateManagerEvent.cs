namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// The events that you can register for with the memory monitor 
    /// and an event manager
    /// </summary>
    public enum MemoryStateManagerEvent
    {
        /// <summary>
        /// The memory allocation state changed
        /// </summary>
        MemoryAllocationStateChanged
    }
}
