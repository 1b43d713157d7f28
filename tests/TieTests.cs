/*
 * Exercises the TIE and PDV conversion paths end to end. A CPD text file is written with NewFile
 * and converted with Convert or with the command-line tool through Run. The output is then read
 * back with ReadTieList or SentinelBinaryHeader.LoadHeader. TieList builds the CPW TIE list that
 * the CSV and CPD export tests start from.
 */
using System.IO;
using Brirolix.Endor.DataStorage.Common;
using Brirolix.LFCT;
using Brirolix.LFCT.Sentinel;
using Xunit;
using static LFCT.Tests.TestFiles;

namespace LFCT.Tests
{
    public class TieTests
    {
        /// <summary>
        /// The sample period is 0.0625 s, and TIE values are in seconds. The expected header period
        /// 62500000 is 0.0625 s in nanoseconds, and 1.2e-8 s becomes 12 ns.
        /// </summary>
        private const string TieCpd = "#Title: Sentinel TIE\n#Start: 2024/01/15 10:30:00\n#SamplePeriod: 0.0625\n#Multiplier: 1\n" +
                                      "#Type: TIE\n#MeasDesc: TIE Channel A\n#Channel: A\n0.0625,1.2e-8\n0.125,1.3e-8\n0.1875,-2.6e-9\n";

        private static string TieList()
        {
            var cpd = NewFile("tie.cpd", TieCpd);
            // Convert is expected to return 1 here, meaning one file converted. The CPW output
            // path is the CPD path with ".cpw" appended.
            Assert.Equal(1, Convert(LFCTConversionType.CpdToCpw, cpd, cpd + ".cpw"));
            return cpd + ".cpw";
        }

        [Fact]
        public void CpdToCpwWritesTieListInNanoseconds()
        {
            string header;
            var tie = ReadTieList(TieList(), out header);

            Assert.Equal("CPW TIE V1,62500000,TIE Channel A", header);
            Assert.Equal(new[] { 12.0, 13.0, -2.6 }, tie, (a, b) => System.Math.Abs(a - b) < 1e-9);
        }

        [Fact]
        public void CpdToCpwTakesPeriodFromFirstRowsAndSkipsFirstWithoutSamplePeriod()
        {
            // With no #SamplePeriod line, the period is expected to come from the first two rows,
            // 0.5 - 0.0 = 0.5 s, which is 500000000 ns. Only the first row is dropped, leaving 2
            // and 3 ns. Without #MeasDesc the header name is just "TIE".
            var cpd = NewFile("tie.cpd", "#Title: x\n#Type: TIE\n0.0,1e-9\n0.5,2e-9\n1.0,3e-9\n");
            string header;

            Assert.Equal(1, Convert(LFCTConversionType.CpdToCpw, cpd, cpd + ".cpw"));
            var tie = ReadTieList(cpd + ".cpw", out header);
            Assert.Equal("CPW TIE V1,500000000,TIE", header);
            Assert.Equal(new[] { 2.0, 3.0 }, tie, (a, b) => System.Math.Abs(a - b) < 1e-9);
        }

        [Fact]
        public void TieToCsvWithNeoAndSyncKeepsValuesAndNamesMessageType()
        {
            var tieList = TieList();
            string console;

            // Run returns 0 on success. With --neo and --messagetype Sync, the CSV gains a Message
            // Type column holding Sync on every row, while the times and nanosecond values are
            // unchanged.
            Assert.Equal(0, Run("LFCTCommandLine", out console, "tietocsv", "--neo", "--messagetype", "Sync", "--input", tieList, "--output", tieList + ".csv"));
            Assert.Equal(new[] { "Time (s),TIE (ns),Message Type", "0.0625,12,Sync", "0.125,13,Sync", "0.1875,-2.6,Sync" }, File.ReadAllLines(tieList + ".csv"));
        }

        [Fact]
        public void TieToCpdRoundsToFiveNanosecondsAndReadsBackAsSameTieList()
        {
            var tieList = TieList();
            var cpd = tieList + ".cpd";
            string console, header;

            Assert.Equal(0, Run("LFCTCommandLine", out console, "tietocpd", "--input", tieList, "--output", cpd));
            // Values are rounded to the nearest multiple of 5 ns: 12 becomes 10, 13 becomes 15,
            // and -2.6 (-0.52 steps) becomes -5. They are written back in seconds, and the list
            // name becomes the title.
            Assert.Equal(new[] { "#Title: TIE Channel A", "#SamplePeriod: 0.0625", "#Type: TIE", "#MsgId: TIE",
                                 "0.0625,0.00000001", "0.125,0.000000015", "0.1875,-0.000000005" }, File.ReadAllLines(cpd));

            // Round trip: the exported CPD converts again into a TIE list holding the rounded
            // values. Its name is "TIE" because the export writes no #MeasDesc line.
            Assert.Equal(1, Convert(LFCTConversionType.CpdToCpw, cpd, cpd + ".cpw"));
            var tie = ReadTieList(cpd + ".cpw", out header);
            Assert.Equal("CPW TIE V1,62500000,TIE", header);
            Assert.Equal(new[] { 10.0, 15.0, -5.0 }, tie, (a, b) => System.Math.Abs(a - b) < 1e-6);
        }

        [Fact]
        public void CpdToRawWritesPdvSentinelBinaryThatLoadHeaderReads()
        {
            var cpd = NewFile("pdv.cpd", "#Title: Sentinel PDV\n#Start: 2024/01/15 10:30:00\n#Type: PDV\n#MeasDesc: 1588 PDV Sync\n" +
                                         "#Channel: A\n10.0,0.000001\n10.5,0.000002\n11.0,0.000003\n");
            var output = cpd + ".bin";

            Assert.Equal(1, Convert(LFCTConversionType.CpdToRaw, cpd, output));
            // The same PDV input is rejected when converting to CPW, so only the raw path accepts
            // it.
            Assert.Throws<FileIsNotSupportedException>(() => Convert(LFCTConversionType.CpdToCpw, cpd, cpd + ".cpw"));
            var header = new SentinelBinaryHeader();
            using (var reader = new BinaryReader(File.OpenRead(output)))
            {
                Assert.True(header.LoadHeader(reader));
                // Three rows follow the header, each stored as two 8-byte doubles, so 48 bytes in
                // all.
                Assert.Equal(3 * 16, reader.BaseStream.Length - header.HeaderSize);
                Assert.Equal(10.0, reader.ReadDouble());
                Assert.Equal(0.000001, reader.ReadDouble());
            }
            // The expected name is the last word of the MeasDesc, and the period is the 0.5 s row
            // spacing in nanoseconds.
            Assert.Equal("Sync", header.MeasurementName);
            Assert.Equal("A", header.Channel);
            Assert.Equal(0.5e9, header.SamplePeriod);
        }

        [Fact]
        public void LoadHeaderReadsTimeErrorHeaderItWroteAndChannelSettings()
        {
            var cpd = NewFile("te.cpd", "#Title: Sentinel PDV\n#Type: PDV TimeError\n#MeasDesc: 1588 PDV Sync\n#Channel: A\n10.0,0.000001\n10.5,0.000002\n");
            Assert.Equal(1, Convert(LFCTConversionType.CpdToRaw, cpd, cpd + ".bin"));
            var header = new SentinelBinaryHeader();
            using (var reader = new BinaryReader(File.OpenRead(cpd + ".bin")))
                Assert.True(header.LoadHeader(reader));

            // A hand-written XML header, encoded as UTF-16 below, checks that LoadHeader also
            // reads channel settings. The test expects transparent_mode off to set DividedCFby2.
            var xml = "<?xml version=\"1.0\" ?><FileDescription><Application Version=\"1.15.1702-20140911\" /><Data Function=\"FWD PDV\" SamplePeriod=\"0.5\" />" +
                      "<Settings><measure><transparent_mode state=\"off\" /><ch0 ptp_sync_rate=\"16\" ptp_delay_request_rate=\"8\" /></measure></Settings></FileDescription>\n";
            header = new SentinelBinaryHeader();
            using (var reader = new BinaryReader(new MemoryStream(System.Text.Encoding.Unicode.GetBytes(xml))))
                Assert.True(header.LoadHeader(reader));
            Assert.True(header.DividedCFby2);
            Assert.Equal(16, header.PtpSyncRate);
            Assert.Equal(8, header.PtpDelayRequestRate);
        }
    }
}
