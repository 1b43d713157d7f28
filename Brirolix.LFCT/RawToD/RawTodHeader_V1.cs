using System.Runtime.InteropServices;

namespace Brirolix.LFCT.RawToD
{
    /// <summary>
    /// Start of a Raw ToD V1 file: the magic number 01 20 22 22, then "V1" padded with NULs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawTodHeader_V1
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] MagicNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Version;
    }
}
