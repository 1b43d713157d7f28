namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// A delegate used to align to the memory event manager system (i.e. action/response)
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="MemoryAllocationStateChangedEventArgs"/> instance containing the event data.</param>
    public delegate void MemoryAllocationStateChanged(object sender,
        MemoryAllocationStateChangedEventArgs e);
}
