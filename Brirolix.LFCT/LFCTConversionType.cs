using System;

namespace Brirolix.LFCT
{
    /// <summary>
    /// One bit a conversion, so that a reader's SupportedConversionTypes can hold several.
    /// </summary>
    [Flags]
    public enum LFCTConversionType
    {
        ToNewer = 0x1,
        ToNewest = 0x2,
        CpdToCpw = 0x4,
        CpdToRaw = 0x8,
        TieListToCsv = 0x10,
        TieListToCsvSync = 0x20,
        TieListToCsvDelay = 0x40,
        TieListToCpd = 0x80,
        TieListToCpdSync = 0x100,
        TieListToCpdDelay = 0x200,
        NtpClientToServices = 0x400,
        NtpServerToServices = 0x800,
        WiresharkToServices = 0x1000
    }
}
