using System.Runtime.InteropServices;

namespace Brirolix.LFCT.Sentinel
{
    /// <summary>
    /// Used to define binary data to represent a single sample of TimeDelta and PhaseNoise data
    /// </summary>

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SentinelBinarySample
    {
        /// <summary>
        /// Timestamp
        /// </summary>
        public double Timestamp;
        /// <summary>
        /// Value
        /// </summary>
        public double Value;
    };

    /// <summary>
    /// Used to define binary data to represent a single sample of Ethernet Sync Message Channel 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SentinelBinaryEsmcSample
    {
        /// <summary>
        /// With Pack = 1 the double follows the byte directly, with no alignment gap, giving a
        /// 9-byte record. Reordering these fields changes the file layout.
        /// </summary>
        public byte QualityLevel;
        /// <summary>
        /// Timestamp (TimeStamp in nanoseconds)
        /// </summary>
        public double Timestamp;
    };
}
namespace Brirolix.LFCT.Sentinel.Enums
{
    /// <summary>
    /// Sentinel Measurment Types
    /// </summary>
    public enum SentinelMeasurmentType
    {
        /// <summary>
        /// Time Interval Error
        /// </summary>
        TIE,
        /// <summary>
        /// One PPS
        /// </summary>
        ONEPPS,
        /// <summary>
        /// Phase Deviation Variance - Cabled Only
        /// </summary>
        PDV,
        /// <summary>
        /// Ethernet Sync Messaging Channel 
        /// </summary>
        ESMC
    };

    /// <summary>
    /// Sentinel Acquisition Method
    /// </summary>
    public enum SentinelAcquisitionMethod
    {
        /// <summary>
        /// ESMC &amp; TIE Only
        /// </summary>
        Cabled,
        /// <summary>
        /// No ESMC and OPP &amp; PDV are supported 
        /// </summary>
        OverTheAir
    };

    /// <summary>
    /// Used to define the state of transparent mode within the Sentinel
    /// </summary>
    public enum TransparentState
    {
        /// <summary>
        /// Set before the transparent mode is set, not used operationally
        /// </summary>
        None,
        /// <summary>
        /// PTP Transparent
        /// </summary>
        Ptp,
        /// <summary>
        /// NTP Transparent
        /// </summary>
        Ntp,
        /// <summary>
        /// Sentinel patches thru off
        /// </summary>
        Off
    };

    /// <summary>
    /// The byte order in which the Sentinel results file is written
    /// </summary>
    public enum SentinelEndianesses
    {
        /// <summary>
        /// This selects how multi-byte fields in the results file are decoded, so a mismatch
        /// produces wrong timestamps and values.
        /// </summary>
        LittleEndian,
        BigEndian,
        /// <summary>
        /// Mixed means different parts of a record use different byte orders.
        /// </summary>
        MixedEndian
    };

    /// <summary>
    /// Runtime variable used to indicate the structure type in the file for display code
    /// </summary>
    public enum SentinelFieldsOrders
    {
        /// <summary>
        /// This lets display code read a record whose timestamp comes first, as in
        /// SentinelBinarySample, or one whose value comes first, as in SentinelBinaryEsmcSample.
        /// </summary>
        TimestampFirst,
        ValueFirst
    };
}
