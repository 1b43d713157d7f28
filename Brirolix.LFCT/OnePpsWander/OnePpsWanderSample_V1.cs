/*
 * Describes one 1PPS wander sample as a packed record: a signed 64-bit timestamp followed by six
 * single-byte padding fields, 14 bytes with no gaps.
 */
using System.Runtime.InteropServices;

namespace Brirolix.LFCT.OnePpsWander
{
    /// <summary>
    /// PpsWander sample structure
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OnePpsWanderSample_V1
    {
        public long Timestamp;

        public byte padding1;

        public byte padding2;

        public byte padding3;

        public byte padding4;

        public byte padding5;

        public byte padding6;
    };
}
