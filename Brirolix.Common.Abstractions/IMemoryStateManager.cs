namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// A class to manage monitoring the memory state of a process, 
    /// it wil allows us to monitor memory state and decide what action 
    /// is best for our application
    /// </summary>
    public interface IMemoryStateManager
    {
        /// <summary>
        /// Updates the internal memory state.
        /// </summary>
        /// <returns>The current memory allocation state</returns>
        MemoryAllocationState UpdateMemoryState();

        /// <summary>
        /// Gets the current memory allocation state.
        /// </summary>
        /// <value>The memory allocation state.</value>
        MemoryAllocationState MemoryAllocationState { get; }

        /// <summary>
        /// Clears the memory allocation state back to default 
        /// </summary>
        void Reset();

        /// <summary>
        /// Works out whether it's okay to change the memory allocation state memory metric state.
        /// </summary>
        /// <param name="metricId">The metric identifier.</param>
        /// <param name="desiredMetricState">State of the desired metric.</param>
        /// <returns>true if the change is okay false if not</returns>
        bool OkayToChangeMetricState(string metricId, bool desiredMetricState);

        /// <summary>
        /// Gets a value indicating whether [restart requested].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [restart requested]; otherwise, <c>false</c>.
        /// </value>
        bool RestartRequested { get; }

        /// <summary>
        /// Marks the object as being "restarted" this allows us to stop triggering 
        /// more restarts and receive holding text about restarting from the GUI classes 
        /// </summary>
        void WeAreRestarting();

        /// <summary>
        /// Occurs when [memory allocation state changed].
        /// </summary>
        event GenericEventHandler MemoryAllocationStateChanged;
    }
}
