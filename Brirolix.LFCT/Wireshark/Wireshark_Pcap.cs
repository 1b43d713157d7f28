using System.Collections.Generic;
using System.Runtime.InteropServices;
using Brirolix.LFCT.ServicesPA;

namespace Brirolix.LFCT.Wireshark
{
    /// <summary>
    /// Reads a classic pcap capture (little-endian, microseconds, Ethernet) of NTP traffic: each
    /// NTP client (mode 3) or server (mode 4) packet over IPv4/UDP port 123 gives one Services
    /// PA record, the capture time and its delay after the packet's transmit timestamp.
    /// </summary>
    public class Wireshark_Pcap : BasePacketFile
    {
        private const uint PcapMagic = 0xa1b2c3d4;
        private const uint EthernetLinkType = 1;
        private const int NtpPort = 123;
        private const int EthernetHeaderSize = 14;
        private const int UdpHeaderSize = 8;
        private const int NtpMessageSize = 48;
        private const int NtpTransmitTimestampOffset = 40;
        /// <summary>
        /// Seconds from the NTP epoch (1900) to the Unix epoch (1970).
        /// </summary>
        private const long NtpToUnixSeconds = 2208988800;

        public Wireshark_Pcap(LFCTData data)
            : base(data)
        {
        }

        public override LFCTConversionType SupportedConversionTypes
        {
            get { return LFCTConversionType.WiresharkToServices; }
        }

        protected override string GetTargetVersion()
        {
            return "V1";
        }

        public override bool Recognize(LFCConversionOptions conversionOptions)
        {
            ReopenFile();
            TypeOfHeader = typeof(PcapHeader);
            var header = (PcapHeader)readHeader();
            CloseFiles();
            return header.Magic == PcapMagic && header.Network == EthernetLinkType;
        }

        /// <summary>
        /// Each packet after the file header, with its capture time in Unix nanoseconds.
        /// </summary>
        protected override IEnumerable<object> ReadSamples()
        {
            int size;
            while (_binaryReader.BaseStream.Position < _binaryReader.BaseStream.Length)
            {
                var record = (PcapRecordHeader)_binaryReader.ReadStruct(typeof(PcapRecordHeader), out size);
                var captureTime = record.Seconds * 1000000000L + record.Microseconds * 1000L;
                yield return new KeyValuePair<long, byte[]>(captureTime, _binaryReader.ReadBytes((int)record.IncludedLength));
            }
        }

        public override ServicesPASample_V1 ConvertToServicesSample(object samples, ref int count)
        {
            var packet = (KeyValuePair<long, byte[]>)samples;
            var frame = packet.Value;
            int ntp = GetNtpOffset(frame);
            int mode = ntp < 0 ? 0 : frame[ntp] & 0x7;
            if (mode != 3 && mode != 4)
            {
                count = 0;
                return new ServicesPASample_V1();
            }

            var transmit = NtpToUnixNanoseconds(ReadUInt32(frame, ntp + NtpTransmitTimestampOffset), ReadUInt32(frame, ntp + NtpTransmitTimestampOffset + 4));
            return new ServicesPASample_V1
            {
                Timestamp = (ulong)packet.Key,
                Value = unchecked((uint)(int)(packet.Key - transmit)),
                Flag = (byte)(mode == 3 ? 0 : 1)
            };
        }

        /// <summary>
        /// Offset of the NTP message in an Ethernet frame, or -1 where the frame holds no IPv4/UDP
        /// message to or from port 123.
        /// </summary>
        private static int GetNtpOffset(byte[] frame)
        {
            const int ip = EthernetHeaderSize;
            if (frame.Length < ip + 20 || frame[12] != 0x08 || frame[13] != 0x00 || frame[ip] >> 4 != 4 || frame[ip + 9] != 17)
                return -1;
            int udp = ip + (frame[ip] & 0xf) * 4;
            if (frame.Length < udp + UdpHeaderSize + NtpMessageSize)
                return -1;
            int sourcePort = frame[udp] << 8 | frame[udp + 1];
            int destinationPort = frame[udp + 2] << 8 | frame[udp + 3];
            return sourcePort == NtpPort || destinationPort == NtpPort ? udp + UdpHeaderSize : -1;
        }

        private static uint ReadUInt32(byte[] bytes, int offset)
        {
            return (uint)(bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3]);
        }

        /// <summary>
        /// NTP seconds count from 1900 and wrap in 2036: a value with its top bit clear belongs
        /// to the next era (2036 to 2104). The fraction is rounded to the nearest nanosecond.
        /// </summary>
        private static long NtpToUnixNanoseconds(uint seconds, uint fraction)
        {
            long ntpSeconds = seconds >= 0x80000000 ? seconds : seconds + 0x100000000L;
            return (ntpSeconds - NtpToUnixSeconds) * 1000000000L + (long)((fraction * 1000000000UL + 0x80000000UL) >> 32);
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PcapHeader
    {
        public uint Magic;
        public ushort VersionMajor;
        public ushort VersionMinor;
        public int ThisZone;
        public uint SigFigs;
        public uint SnapLength;
        public uint Network;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PcapRecordHeader
    {
        public uint Seconds;
        public uint Microseconds;
        public uint IncludedLength;
        public uint OriginalLength;
    }
}
