using System.Runtime.InteropServices;

namespace Brirolix.LFCT.Sentinel
{
    /// <summary>
    /// One 16-byte sample of PDV data in a Sentinel binary file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SentinelBinaryPdvSample
    {
        public double Timestamp;
        public double Value;
    }

    public class SentinelSampleArray : BaseFileSamples<SentinelBinarySample>
    {
    }

    public class SentinelSamplePdvArray : BaseFileSamples<SentinelBinaryPdvSample>
    {
    }

    public class SentinelSampleEsmcArray : BaseFileSamples<SentinelBinaryEsmcSample>
    {
    }
}
