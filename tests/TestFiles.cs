/*
 * Builds the test inputs, runs the built programs or the converter, and decodes binary output.
 * Capture, Pcap and NtpFrame produce inputs in the layouts the readers expect; Run and Convert
 * drive a conversion; ReadHeaderLine splits a text header line from the binary records that
 * ReadTieList and ReadServices decode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Brirolix.LFCT;

namespace LFCT.Tests
{
    /// <summary>
    /// Writes the input files of the tests, runs the built programs and reads their output.
    /// </summary>
    internal static class TestFiles
    {
        /// <summary>
        /// The 56 packet bytes 00 to 37 in two-digit lowercase hex, comma-separated.
        /// </summary>
        public static readonly string PacketBytes = string.Join(",", Enumerable.Range(0, 56).Select(i => i.ToString("x2")));

        public static string NewFile(string name, string text = null)
        {
            // A fresh GUID-named folder per call keeps tests apart even when they reuse a file
            // name.
            var dir = Path.Combine(Path.GetTempPath(), "lfct-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name);
            // With no text only the path is returned, for callers that write the bytes themselves,
            // such as a pcap.
            if (text != null)
                File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// A 1588 capture CSV header as V1 writes it, with extra lines before the column line.
        /// </summary>
        public static string Capture(string version, int deltaMode = 1, string extraLines = "")
        {
            // extraLines goes before the column line, so the added labels are read as header and
            // not as data.
            return "Paragon Capture,\nFile ID: 201655557,\nFile Version: " + version + ",\n1588 Timestamp and Packet Data,\n" +
                   "Inter-packet Timestamp (5ns clocks),\nStart: 2024/01/15 10:30:00,\nInstrument Name: PARAGON-X,\n" +
                   "Serial Number: 12345,\nCapture Mode: 6,\nData Record Size: 68,\nDelta Mode: " + deltaMode + ",\n" +
                   "ESMC Monitoring: P1P2,\nESMC Tx Monitor: P2P1,\n" + extraLines + "Timestamp, 1588 Message Bytes\n";
        }

        public static int Run(string program, out string output, params string[] args)
        {
            var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, program))
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            foreach (var arg in args)
                start.ArgumentList.Add(arg);
            using (var process = Process.Start(start))
            {
                // Standard output is read to its end before waiting, so a child that fills the
                // pipe cannot block waiting for a reader.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // The cast to sbyte turns exit codes reported in the 0 to 255 range back into the
                // negatives the programs return: 255 becomes -1 and 253 becomes -3.
                return (sbyte)process.ExitCode;
            }
        }

        public static int Convert(LFCTConversionType type, string input, string output)
        {
            var items = new List<LFCTData> { new LFCTData { ConversionType = type, FileName = input, TargetFileName = output } };
            return new LFCTConverter(items).Convert(false, new LFCConversionOptions { ConversionTarget = LFCConversionTarget.Latest });
        }

        /// <summary>
        /// The header line of a file and the bytes after it.
        /// </summary>
        public static string ReadHeaderLine(string path, out byte[] rest)
        {
            var bytes = File.ReadAllBytes(path);
            // The file must contain a newline; the header is the ASCII text before the first one,
            // and rest starts just after it.
            int end = Array.IndexOf(bytes, (byte)'\n');
            rest = bytes.Skip(end + 1).ToArray();
            return Encoding.ASCII.GetString(bytes, 0, end);
        }

        public static double[] ReadTieList(string path, out string header)
        {
            byte[] rest;
            header = ReadHeaderLine(path, out rest);
            return Enumerable.Range(0, rest.Length / 8).Select(i => BitConverter.ToDouble(rest, i * 8)).ToArray();
        }

        /// <summary>
        /// The Services PA records of a file as (timestamp, value, flag).
        /// </summary>
        public static List<Tuple<ulong, int, byte>> ReadServices(string path, out string header)
        {
            byte[] rest;
            header = ReadHeaderLine(path, out rest);
            // Each record is 17 bytes: an 8-byte timestamp, a 4-byte signed value at 8 and the
            // flag at 16; bytes 12 to 15 are not read.
            Xunit.Assert.Equal(0, rest.Length % 17);
            return Enumerable.Range(0, rest.Length / 17)
                .Select(i => Tuple.Create(BitConverter.ToUInt64(rest, i * 17), BitConverter.ToInt32(rest, i * 17 + 8), rest[i * 17 + 16]))
                .ToList();
        }

        /// <summary>
        /// A classic pcap file of Ethernet frames: (capture time in Unix microseconds, frame).
        /// </summary>
        public static byte[] Pcap(params Tuple<long, byte[]>[] packets)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // Global header fields in PcapHeader order, little-endian as BinaryWriter writes them:
            // magic, version 2.4, zone 0, sig figs 0, snap length 65535 and link type 1 for
            // Ethernet.
            writer.Write(0xa1b2c3d4u);
            writer.Write((ushort)2);
            writer.Write((ushort)4);
            writer.Write(0);
            writer.Write(0u);
            writer.Write(65535u);
            writer.Write(1u);
            foreach (var packet in packets)
            {
                // Splits the capture time: 1700000000500000 µs becomes 1700000000 s and 500000 µs.
                writer.Write((uint)(packet.Item1 / 1000000));
                writer.Write((uint)(packet.Item1 % 1000000));
                writer.Write(packet.Item2.Length);
                writer.Write(packet.Item2.Length);
                writer.Write(packet.Item2);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// An Ethernet/IPv4/UDP frame holding an NTP message of the given mode whose transmit
        /// timestamp is ntpSeconds (NTP era seconds) and ntpFraction.
        /// </summary>
        public static byte[] NtpFrame(int mode, uint ntpSeconds, uint ntpFraction, int port = 123)
        {
            var ntp = new byte[48];
            // Leap indicator 0, version 4 and the mode in the low three bits; mode 3 gives 0x23.
            ntp[0] = (byte)(4 << 3 | mode);
            BigEndian(ntpSeconds).CopyTo(ntp, 40);
            BigEndian(ntpFraction).CopyTo(ntp, 44);
            // Source port 5000, the given destination port, length 56 (8 + 48) and no checksum.
            var udp = new byte[] { 0x13, 0x88, (byte)(port >> 8), (byte)port, 0, 56, 0, 0 }.Concat(ntp);
            // IPv4 with a 20-byte header (0x45), total length 76 (20 + 56) and protocol 17 for
            // UDP, between two loopback hosts.
            var ip = new byte[] { 0x45, 0, 0, 76, 0, 0, 0, 0, 64, 17, 0, 0, 127, 0, 0, 1, 127, 0, 0, 2 };
            var ethernet = new byte[12].Concat(new byte[] { 0x08, 0x00 });
            return ethernet.Concat(ip).Concat(udp).ToArray();
        }

        private static byte[] BigEndian(uint value)
        {
            // BitConverter follows the machine's byte order, so the reversal gives big-endian
            // bytes on a little-endian machine.
            return BitConverter.GetBytes(value).Reverse().ToArray();
        }
    }
}
