using System;

namespace Brirolix.Endor.DataStorage.Common.Headers.NoiseTransfer
{
    /// <summary>
    /// Noise Transfer Target test selector.
    /// </summary>
    [Serializable]
    public enum NoiseTransferTarget
    {
        /// <summary>
        /// PTP Noise Transfer.
        /// </summary>
        PTP,

        /// <summary>
        /// SyncE Noise Transfer.
        /// </summary>
        SyncE,
    }
}
