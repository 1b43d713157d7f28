/*
 * Declares a value type that only occupies exactly 84 bytes of sequential layout; its fields are
 * private and never read.
 */
using System;
using System.Runtime.InteropServices;

namespace Brirolix.LFCT.OnePpsAccuracy
{
    /// <summary>
    /// Pack = 1 makes ten Int64 (80 bytes) plus one Int32 (4) total exactly 84; default 8-byte
    /// alignment would round it to 88.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct PaddingStruct84Bytes
    {
        private Int64 Padding1;
        private Int64 Padding2;
        private Int64 Padding3;
        private Int64 Padding4;
        private Int64 Padding5;
        private Int64 Padding6;
        private Int64 Padding7;
        private Int64 Padding8;
        private Int64 Padding9;
        private Int64 Padding10;
        private Int32 Padding11;
    }
}
