/*
 * Checks the 1588 capture conversions end to end, through the command-line programs and through
 * the converter directly, on text files built by TestFiles. The update command returns 0 on
 * success, -1 for an unrecognised file, -3 when the file is already at its latest version and -4
 * when the output path is missing.
 */
using System;
using System.IO;
using System.Linq;
using Brirolix.Endor.DataStorage.Common;
using Brirolix.LFCT;
using Xunit;
using static LFCT.Tests.TestFiles;

namespace LFCT.Tests
{
    public class Mode1588Tests
    {
        [Fact]
        public void UpdateBringsV1CaptureToV3AndThenLeavesItAlone()
        {
            // Two data rows whose timestamps are not ascending (100 then 50); the update copies
            // them after the column line unchanged, as the EndsWith check shows.
            var rows = "100," + PacketBytes + ",01,02,03,04\n50," + PacketBytes + ",00,00,39,3a\n";
            var input = NewFile("v1.csv", Capture("V1") + rows);
            var output = Path.Combine(Path.GetDirectoryName(input), "v3.csv");
            string console;

            Assert.Equal(0, Run("LFCTCommandLine", out console, "update", "--input", input, "--output", output));
            var text = File.ReadAllText(output);
            Assert.Contains("File Version: V3,\n", text);
            Assert.Contains("Timestamp Period: 5,\nP2P Timestamp Plane Offset: 0,\n", text);
            Assert.EndsWith("Timestamp, 1588 Message Bytes\n" + rows, text);

            // Running the update on its own V3 output is refused with -3 and writes nothing.
            Assert.Equal(-3, Run("LFCTCommandLine", out console, "update", "--input", output, "--output", input + ".again"));
            Assert.False(File.Exists(input + ".again"));
        }

        [Fact]
        public void LfctConvertFileRewrites006CaptureInPlaceReversingEachByteGroup()
        {
            // Fifteen four-byte groups, each in reverse order: group 0 is 0x03,0x02,0x01,0x00 and
            // group 1 is 0x07,0x06,0x05,0x04. After conversion row 100 reads 00 to 3b in order, so
            // each group is reversed back.
            var groups = Enumerable.Range(0, 15).SelectMany(z => Enumerable.Range(0, 4).Select(b => "0x" + (z * 4 + 3 - b).ToString("x2")));
            // This header uses comma-separated labels; the conversion rewrites them as "Label:
            // value," lines, splitting the serial number onto its own line and turning the delta
            // delay line into "Delta Mode: 1,".
            var input = NewFile("v006.csv",
                "Paragon Capture,0.06,\n1588 Timestamp and Packet Data,\nStart: 2024/01/15 10:30:00,\n" +
                "Instrument Name,PARAGON-X Serial Number,12345,\nCapture Mode: 6,\n1588 Delta Delay Mode,\n" +
                "100," + string.Join(",", groups) + "\n200,0x01,0x02\n300," + string.Join(",", groups.Take(30)) + "\n");
            string console;

            Assert.Equal(0, Run("LfctConvertFile", out console, "ToNewest", input));
            var lines = File.ReadAllLines(input);
            Assert.Contains("File Version: V3,", lines);
            Assert.Contains("Instrument Name: PARAGON-X Serial Number,", lines);
            Assert.Contains("Serial Number: 12345,", lines);
            Assert.Contains("Delta Mode: 1,", lines);
            Assert.Equal("100," + string.Join(",", Enumerable.Range(0, 60).Select(i => i.ToString("x2"))), lines[lines.Length - 3]);
            // Rows with too few bytes (two, and thirty of sixty) come out as sixty zero bytes with
            // a trailing comma.
            Assert.Equal("200" + string.Concat(Enumerable.Repeat(",00", 60)) + ",", lines[lines.Length - 2]);
            Assert.Equal("300" + string.Concat(Enumerable.Repeat(",00", 60)) + ",", lines[lines.Length - 1]);

            // The file now holds a V3 header, so converting it again in place returns -1.
            Assert.Equal(-1, Run("LfctConvertFile", out console, "ToNewest", input));
        }

        [Fact]
        public void UpdateReadsV2FieldsAndLabelsInAnyCase()
        {
            // Labels written in other cases are read and saved back in their usual spelling.
            var input = NewFile("v2.csv", Capture("V2", extraLines: "1STEP CLOCK: 1,\nmaster slave: 2,\nPort1 Ingress Delay1: 42,\n") + "7," + PacketBytes + ",01,02,03,04\n");
            var output = input + ".v3";

            Assert.Equal(1, Convert(LFCTConversionType.ToNewest, input, output));
            var lines = File.ReadAllLines(output);
            Assert.Contains("1Step Clock: 1,", lines);
            Assert.Contains("Master Slave: 2,", lines);
            Assert.Contains("Port1 Ingress Delay1: 42,", lines);
        }

        [Fact]
        public void CaptureOfAnotherModeIsNotSupported()
        {
            // Capture mode 5 makes the converter throw rather than return a count.
            var input = NewFile("other.csv", "Paragon Capture,0.06,\n1588 Timestamp and Packet Data,\nCapture Mode: 5,\n1,0x01\n");

            Assert.Throws<FileIsNotSupportedException>(() => Convert(LFCTConversionType.ToNewest, input, input + ".out"));
        }

        [Fact]
        public void UpdateReportsUnrecognisedFileAndMissingOutput()
        {
            var input = NewFile("other.csv", "hello,world\nno capture here\n");
            string console;

            Assert.Equal(-1, Run("LFCTCommandLine", out console, "update", "--input", input, "--output", input + ".out"));
            Assert.Contains("FileIsNotSupportedException", console);
            Assert.Equal(-1, Run("LfctConvertFile", out console, "ToNewest", input));
            Assert.Contains("FileIsNotSupportedException", console);
            Assert.Equal(-4, Run("LFCTCommandLine", out console, "update", "--input", input));
        }

        [Theory]
        [InlineData("Falcon NTP Flow,\nFile Version: V1,\nT1,T2,T3,T4\n1,2,3,4\n")]
        [InlineData("\u0001\u0020\u0022\u0022V1\0\0 raw tod samples")]
        public void UpdateLeavesOtherLatestVersionsAlone(string text)
        {
            // The second case starts with the Raw ToD V1 magic bytes and the version "V1" padded
            // with NULs; both inputs are taken as already at their latest version.
            var input = NewFile("latest.dat", text);
            string console;

            Assert.Equal(-3, Run("LFCTCommandLine", out console, "update", "--input", input, "--output", input + ".out"));
        }

        [Theory]
        [InlineData(1, 150)]
        [InlineData(0, 50)]
        public void CpdToRawWritesBinaryHeaderAndPacketRecords(int deltaMode, long secondTimestamp)
        {
            // The second row leaves packet byte 2 empty, which is written as 0, and the third row
            // has a single byte and produces no record, hence only two 68-byte records.
            var input = NewFile("capture.csv", Capture("V1", deltaMode) +
                "100," + PacketBytes + ",01,02,03,04\n50," + string.Join(",", Enumerable.Range(0, 56).Select(i => i == 2 ? "" : "ff")) +
                ",00,00,39,3a\n300,01\n");
            var output = input + ".bin";

            Assert.Equal(1, Convert(LFCTConversionType.CpdToRaw, input, output));
            var bytes = File.ReadAllBytes(output);
            // The binary header is 171 bytes: the instrument name NUL-padded in its first 16
            // bytes, the start time as Unix seconds at offset 24 and the timestamp period as a
            // double in its last 8 bytes.
            const int headerSize = 171;
            Assert.Equal(headerSize + 2 * 68, bytes.Length);
            Assert.Equal("PARAGON-X", System.Text.Encoding.ASCII.GetString(bytes, 0, 16).TrimEnd('\0'));
            Assert.Equal(new DateTimeOffset(2024, 1, 15, 10, 30, 0, TimeSpan.Zero).ToUnixTimeSeconds(), BitConverter.ToInt64(bytes, 24));
            Assert.Equal(1 + 8, bytes[151]);
            Assert.Equal(5.0, BitConverter.ToDouble(bytes, headerSize - 8));

            Assert.Equal(100, BitConverter.ToInt64(bytes, headerSize));
            Assert.Equal(Enumerable.Range(0, 56).Select(i => (byte)i), bytes.Skip(headerSize + 8).Take(56));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, bytes.Skip(headerSize + 64).Take(4));
            // With delta mode 1 the second timestamp accumulates, 100 + 50 = 150; with delta mode
            // 0 it stays 50.
            Assert.Equal(secondTimestamp, BitConverter.ToInt64(bytes, headerSize + 68));
            Assert.Equal(Enumerable.Range(0, 56).Select(i => (byte)(i == 2 ? 0 : 0xff)), bytes.Skip(headerSize + 68 + 8).Take(56));
            Assert.Equal(new byte[] { 0, 0, 0x39, 0x3a }, bytes.Skip(headerSize + 68 + 64).Take(4));
        }
    }
}
