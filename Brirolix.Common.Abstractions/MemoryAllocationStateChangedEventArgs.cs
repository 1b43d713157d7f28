/*
 * Carries the memory allocation state before and after a change, for MemoryAllocationStateChanged
 * delegate handlers.
 */
namespace Brirolix.Common.Abstractions
{
    public class MemoryAllocationStateChangedEventArgs
    {
        public MemoryAllocationState PreviousMemoryAllocationState { get; set; }
        public MemoryAllocationState NewMemoryAllocationState { get; set; }
    }
}
