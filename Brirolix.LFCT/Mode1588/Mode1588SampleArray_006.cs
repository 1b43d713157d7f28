/*
 * Describes one packed 68-byte packet record (an 8-byte timestamp, 56 packet bytes and four single
 * bytes) and a sample container of that record type, whose first sample gets its 56-byte packet
 * array up front.
 */
using System.Runtime.InteropServices;

namespace Brirolix.LFCT.Mode1588
{
    /// <summary>
    /// One 68-byte packet record of a 1588 binary file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Mode1588Sample_006
    {
        public long Timestamp;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 56)]
        public byte[] PTPData;
        public byte Direction;
        public byte C1;
        public byte Ptp57byte;
        public byte Ptp58byte;
    }

    public class Mode1588SampleArray_006 : BaseFileSamples<Mode1588Sample_006>
    {
        public Mode1588SampleArray_006()
        {
            Samples[0].PTPData = new byte[56];
        }
    }
}
