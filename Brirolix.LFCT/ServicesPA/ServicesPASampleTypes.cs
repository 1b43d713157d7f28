/*
 * Defines packed layouts for several Services PA sample formats; each starts with an unsigned
 * 64-bit timestamp, then a 32-bit value and four extra bytes, with Pack = 1 keeping fields
 * adjacent.
 */
using System.Runtime.InteropServices;

namespace Brirolix.LFCT.ServicesPA
{
 /// <summary>
        /// Setting options for sample structure
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ServicesPASample_V1
        {
            public ulong Timestamp;

            public uint Value;

            public uint Extra4Bytes;

            /// <summary>
            /// This trailing byte makes the record 17 bytes (8 + 4 + 4 + 1), the same layout as
            /// ServicesPASample0_02Plus and ServicesPASample0_06.
            /// </summary>
            public byte Flag;

        };

        /// <summary>
        /// Service PA V0.02
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ServicesPASample0_02
        {
            public ulong Timestamp;

            public uint Value;

            /// <summary>
            /// The record ends here at 16 bytes (8 + 4 + 4); this is the only layout in the file
            /// without a flag byte.
            /// </summary>
            public uint Extra4Bytes;
        };

        /// <summary>
        /// Services PA V0.02 Plus 
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ServicesPASample0_02Plus
        {
            public ulong Timestamp;

            public uint Value;

            public uint Extra4Bytes;

            public byte Flag;
        };

        /// <summary>
        /// Services PA V0.06
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ServicesPASample0_06
        {
            public ulong Timestamp;

            public uint Value;

            public uint Extra4Bytes;

            public byte Flag;
        };
}
