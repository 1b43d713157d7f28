using System;
using System.Runtime.InteropServices;

namespace Brirolix.LFCT.T1
{
    /// <summary>
    /// T1 Sample struct defintion of the bytes returned by the ET service 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T1Sample_V1
    {
        /// <summary>
        /// With Pack = 1 the record is 8 + 1 + 5 = 14 bytes, the same size as
        /// OnePpsWanderSample_V1, with the flags in place of the first padding byte.
        /// </summary>
        public long Timestamp;
        public byte Flags;
        public byte padding2;
        public byte padding3;
        public byte padding4;
        public byte padding5;
        public byte padding6;
    };
}
