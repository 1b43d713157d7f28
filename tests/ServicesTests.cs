/*
 * Checks the conversions into Services PA files: NTP flow CSVs for the client and server sides,
 * and pcap captures of NTP packets. Each output is read back as a header line plus (timestamp,
 * value, flag) records, with all times in nanoseconds.
 */
using System;
using System.IO;
using Brirolix.LFCT;
using Xunit;
using static LFCT.Tests.TestFiles;

namespace LFCT.Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// Three exchanges in seconds with nanosecond fractions; the third row uses shorter
        /// fractions, read the same as zero-padded ones.
        /// </summary>
        private const string NtpFlow = "Falcon NTP Flow,\nFile Version: V1,\nT1,T2,T3,T4\n" +
                                       "1700000000.000000100,1700000000.000050200,1700000000.000060300,1700000000.000100400\n" +
                                       "1700000001.000000000,1700000001.000040000,1700000001.000050000,1700000001.000030000\n" +
                                       "1700000002.5,1700000002.5000002,1700000002.5000003,1700000002.5000005\n";

        /// <summary>
        /// NTP seconds of 2023-11-14 22:13:20 UTC (Unix 1700000000).
        /// </summary>
        private const uint NtpSeconds2023 = 1700000000u + 2208988800u;

        [Fact]
        public void NtpClientToServicesWritesT4AndT4MinusT3AsTwosComplement()
        {
            var input = NewFile("ntp.csv", NtpFlow);
            string console, header;

            Assert.Equal(0, Run("LFCTCommandLine", out console, "ntpclienttoservices", "--input", input, "--output", input + ".pa"));
            var records = ReadServices(input + ".pa", out header);
            Assert.Equal("Services PA V1", header);
            // Client records are T4 with T4 - T3: row 1 gives 100400 - 60300 = 40100 ns and row 2
            // gives 30000 - 50000 = -20000 ns, read back as a signed value; the flag is 1.
            Assert.Equal(new[]
            {
                Tuple.Create(1700000000000100400UL, 40100, (byte)1),
                Tuple.Create(1700000001000030000UL, -20000, (byte)1),
                Tuple.Create(1700000002500000500UL, 200, (byte)1)
            }, records);
        }

        [Fact]
        public void NtpServerToServicesWritesT2AndT2MinusT1()
        {
            var input = NewFile("ntp.csv", NtpFlow);
            string console, header;

            Assert.Equal(0, Run("LFCTCommandLine", out console, "ntpservertoservices", "--input", input, "--output", input + ".pa"));
            var records = ReadServices(input + ".pa", out header);
            Assert.Equal("Services PA V1", header);
            // Server records are T2 with T2 - T1: 50200 - 100 = 50100 ns, 40000 - 0 = 40000 ns and
            // 500000200 - 500000000 = 200 ns; the flag is 0.
            Assert.Equal(new[]
            {
                Tuple.Create(1700000000000050200UL, 50100, (byte)0),
                Tuple.Create(1700000001000040000UL, 40000, (byte)0),
                Tuple.Create(1700000002500000200UL, 200, (byte)0)
            }, records);
        }

        [Fact]
        public void WiresharkToServicesWritesNtpPacketsAndSkipsOthers()
        {
            var input = NewFile("ntp.pcap");
            // The mode 5 frame and the frame between ports 5000 and 5001 are skipped. The client
            // frame is captured at .5 s with transmit fraction 0x40000000 (0.25 s), giving
            // 250000000 ns and flag 0; the server frame is captured one second on with transmit
            // one second on plus 0.5 s, giving -500000000 ns and flag 1.
            File.WriteAllBytes(input, Pcap(
                Tuple.Create(1700000000500000L, NtpFrame(3, NtpSeconds2023, 0x40000000)),
                Tuple.Create(1700000000600000L, NtpFrame(5, NtpSeconds2023, 0)),
                Tuple.Create(1700000001000000L, NtpFrame(4, NtpSeconds2023 + 1, 0x80000000)),
                Tuple.Create(1700000002000000L, NtpFrame(3, NtpSeconds2023, 0, port: 5001))));
            string console, header;

            Assert.Equal(0, Run("LFCTCommandLine", out console, "wiresharktoservices", "--input", input, "--output", input + ".pa"));
            var records = ReadServices(input + ".pa", out header);
            Assert.Equal("Services PA V1", header);
            Assert.Equal(new[]
            {
                Tuple.Create(1700000000500000000UL, 250000000, (byte)0),
                Tuple.Create(1700000001000000000UL, -500000000, (byte)1)
            }, records);
        }

        [Fact]
        public void WiresharkTransmitTimeAfter2036IsInTheNextNtpEra()
        {
            // 2040-01-01 00:00:00 UTC: Unix 2208988800, NTP seconds 2^32 + 123010304 in era 1.
            var input = NewFile("ntp.pcap");
            // The top-bit-clear seconds place the transmit time in the next era; a capture 1 µs
            // after it yields the value 1000 ns, and mode 4 gives flag 1.
            File.WriteAllBytes(input, Pcap(Tuple.Create(2208988800000001L, NtpFrame(4, 123010304u, 0))));

            Assert.Equal(1, Convert(LFCTConversionType.WiresharkToServices, input, input + ".pa"));
            string header;
            Assert.Equal(Tuple.Create(2208988800000001000UL, 1000, (byte)1), Assert.Single(ReadServices(input + ".pa", out header)));
        }

        [Fact]
        public void WiresharkRejectsFileThatIsNotPcap()
        {
            var input = NewFile("ntp.csv", NtpFlow);
            string console;

            // A CSV is rejected because its first four bytes are not the pcap magic.
            Assert.Equal(-1, Run("LFCTCommandLine", out console, "wiresharktoservices", "--input", input, "--output", input + ".pa"));
            Assert.Contains("FileIsNotSupportedException", console);
        }
    }
}
