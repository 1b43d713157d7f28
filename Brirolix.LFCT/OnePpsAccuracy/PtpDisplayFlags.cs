using System;

namespace Brirolix.LFCT.OnePpsAccuracy
{
    /// <summary>
    /// Flags that indicate which measurement results are to be displayed.
    /// </summary>
    [Flags]
    public enum PtpDisplayFlags : byte
    {
        /// <summary>
        /// Reference PTP1 results.
        /// </summary>
        RefPtp1Display = 0x01,

        /// <summary>
        /// Reference PTP2 results.
        /// </summary>
        RefPtp2Displaty = 0x02,

        /// <summary>
        /// Measurement PTP results.
        /// </summary>
        MeasPtpDisplay = 0x04,
    }
}
