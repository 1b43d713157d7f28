using System.Runtime.InteropServices;

namespace Brirolix.LFCT.CpdToCpw
{
    /// <summary>
    /// One sample of a TIE list file: the TIE in nanoseconds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CpwTieSample
    {
        public double Timestamp;
    }

    public class CpwTieSampleArray : BaseFileSamples<CpwTieSample>
    {
    }

    /// <summary>
    /// A CPD sample that could not be read.
    /// </summary>
    public class CpdError
    {
        public ulong Timestamp;
    }
}
