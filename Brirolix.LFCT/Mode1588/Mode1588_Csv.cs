/*
 * Converts 1588 packet capture CSV files between header layouts and into a binary packet form.
 * Recognize reads the file header under each known layout in turn (numbered 0.0x, V1, V2, V3). On
 * a match it stores the layout name and points both conversion delegates at the chains below.
 * ConvertHeaderToLatest and ConvertSamplesToLatest move a header or a row up from the recognized
 * layout one step at a time. ConvertToBinaryHeader stores its result in _header, which
 * ConvertToBinarySamples reads for DeltaMode, so the header must be converted before any row;
 * _clockLong, reset by the header chain, carries the running timestamp between rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brirolix.LFCT.Mode1588
{
    public class Mode1588_Csv : BasePacketCsvFile
    {
        /// <summary>
        /// One sample array is reused for every row: each ConvertToBinarySamples call overwrites
        /// Samples[0] and returns this same object, so a caller must use the result before
        /// converting the next row.
        /// </summary>
        private Mode1588SampleArray_006 _binarySamples = new Mode1588SampleArray_006();

        public Mode1588_Csv(LFCTData data)
            : base(data)
        {
        }

        /// <summary>
        /// Mode1588_Csv_V3 is also the layout that ConvertHeaderToLatest ends on and that
        /// ConvertToBinaryHeader casts the converted header to.
        /// </summary>
        public override Type GetLatestVersionType()
        {
            return typeof(Mode1588_Csv_V3);
        }

        public override LFCTConversionType SupportedConversionTypes
        {
            // The flags are combined with a bitwise OR, so both the ToNewer and the CpdToRaw
            // conversions are offered.
            get { return LFCTConversionType.ToNewer | LFCTConversionType.CpdToRaw; }
        }
        protected override void SaveBeforeSamples()
        {
            // The base output is written first and the column title line after it.
            base.SaveBeforeSamples();
            writer.WriteLine("Timestamp, 1588 Message Bytes");
        }
        /// <summary>
        /// Each attempt reopens the file so the header is read from the start. The checks run from
        /// the oldest layout to the newest and the first match wins. The file is closed on every
        /// path, match or not.
        /// </summary>
        public override bool Recognize(LFCConversionOptions conversionOptions)
        {
            ReopenFile();
            SetType(typeof(Mode1588_Csv_006));
            var v006 = (Mode1588_Csv_006)readHeader();
            // The 006 reader never fills FileId, so only the version text, capture mode 6 and the
            // 1588 marker line decide this match. Any version from "0.02" to "0.06" is read with
            // the same 006 header class.
            if ((v006.Version == "0.02" || v006.Version == "0.03" || v006.Version == "0.04" || v006.Version == "0.05" || v006.Version == "0.06") && 
                v006.CaptureMode == 6 && v006.Is1588Detected)
            {
                // For example, a "0.04" file gets the name "1588 csv 0.04".
                _versionName = "1588 csv " + v006.Version;
                CloseFiles();
                return true;
            }

            ReopenFile();
            SetType(typeof(Mode1588_Csv_V1));
            var v1 = (Mode1588_Csv_V1)readHeader();
            // From V1 on, FileId must also equal the fixed value that ConvertHeaderFrom006ToV1 and
            // ConvertHeaderFromV1ToV2 write.
            if (v1.Version == "V1" && v1.CaptureMode == 6 && v1.Is1588Detected && v1.FileId == "201655557")
            {
                _versionName = "1588 csv " + v1.Version;
                CloseFiles();
                return true;
            }

            ReopenFile();
            SetType(typeof(Mode1588_Csv_V2));
            var v2 = (Mode1588_Csv_V2)readHeader();
            if (v2.Version == "V2" && v2.CaptureMode == 6 && v2.Is1588Detected && v2.FileId == "201655557")
            {
                _versionName = "1588 csv " + v2.Version;
                // Only the V2 and V3 branches set _isLatestVersion; the 006 and V1 branches leave
                // it as it was.
                _isLatestVersion = false;
                CloseFiles();
                return true;
            }

            ReopenFile();
            SetType(typeof(Mode1588_Csv_V3));
            var v3 = (Mode1588_Csv_V3)readHeader();
            if (v3.Version == "V3" && v3.CaptureMode == 6 && v3.Is1588Detected && v3.FileId == "201655557")
            {
                _versionName = "1588 csv " + v3.Version;
                _isLatestVersion = true;
                CloseFiles();
                return true;
            }
            CloseFiles();
            return false;
        }

        /// <summary>
        /// Records the header class that readHeader and the chains use. Both delegates point at the
        /// same chain methods for every layout, and the chains read TypeOfHeader to choose their
        /// first step.
        /// </summary>
        private void SetType(Type type)
        {
            TypeOfHeader = type;
            _convertHeader = ConvertHeaderToLatest;
            _convertSamples = ConvertSamplesToLatest;
        }

        void ConvertHeaderToLatest(object h, LFCConversionOptions conversionOptions)
        {
            // Resetting the running clock here makes timestamp accumulation in
            // ConvertToBinarySamples start from 0 for each converted header.
            _clockLong = 0;
            var currType = TypeOfHeader;
            if (typeof(Mode1588_Csv_006) == currType)
            {
                h = ConvertHeaderFrom006ToV1(h);
                currType = typeof(Mode1588_Csv_V1);
            }
            // A true result from ApplyHeaderIfTargetType ends the conversion. There are two such
            // checks, one after the optional 006 step and one after the V1 to V2 to V3 steps. A
            // 006 header that passes neither goes 006, V1, V2, V3 and then reaches the throw.
            if (ApplyHeaderIfTargetType(currType, h))
                return;

            // These steps use plain if rather than else if, so a header just raised to V1 falls
            // into the V2 step and then the V3 step in the same call.
            if (typeof(Mode1588_Csv_V1) == currType)
            {
                h = ConvertHeaderFromV1ToV2(h);
                currType = typeof(Mode1588_Csv_V2);
            }

            if (typeof(Mode1588_Csv_V2) == currType)
            {
                h = ConvertHeaderFromV2ToV3(h);
                currType = typeof(Mode1588_Csv_V3);
            }

            if (ApplyHeaderIfTargetType(currType, h))
                return;

            // Reached only when neither check accepted the converted header.
            ThrowIncorrectTargetTypeException(currType);
        }

        /// <summary>
        /// Follows the same chain as ConvertHeaderToLatest, applied to one row string. count is
        /// handed to the step methods but never changed here.
        /// </summary>
        void ConvertSamplesToLatest(object s, ref int count, LFCConversionOptions conversionOptions)
        {
            var currType = TypeOfHeader;
            if (typeof(Mode1588_Csv_006) == currType)
            {
                s = ConvertSamplesFrom006ToV1(s, count);
                currType = typeof(Mode1588_Csv_V1);
            }
            if (ApplyStringSamplesIfTargetType(currType, s))
                return;

            if (typeof(Mode1588_Csv_V1) == currType)
            {
                s = ConvertSamplesFromV1ToV2(s, count);
                currType = typeof(Mode1588_Csv_V2);
            }

            if (typeof(Mode1588_Csv_V2) == currType)
            {
                s = ConvertSamplesFromV2ToV3(s, count);
                currType = typeof(Mode1588_Csv_V3);
            }

            if (ApplyStringSamplesIfTargetType(currType, s))
                return;

            ThrowIncorrectTargetTypeException(currType);
        }

        /// <summary>
        /// Builds a new V1 header rather than changing the 006 one. Flags stored as bools in 006
        /// become 0 or 1, and the record and header sizes are fixed at 68 and 11.
        /// </summary>
        public Mode1588_Csv_V1 ConvertHeaderFrom006ToV1(object header)
        {
            var h = new Mode1588_Csv_V1();
            var hv006 = (Mode1588_Csv_006)header;

            h.Version = "V1";
            h.FileId = "201655557";
            h.StartTime = hv006.StartTime;
            // An empty start time becomes the current local time. The escaped slashes are written
            // literally, so the date uses '/' whatever the current culture's separator is.
            if (String.IsNullOrEmpty(h.StartTime)) h.StartTime = DateTime.Now.ToString(@"yyyy\/MM\/dd H:mm:ss");
            h.InstrumentName = hv006.InstrumentName;
            if (String.IsNullOrEmpty(h.InstrumentName)) h.InstrumentName = "Unknown";
            h.SerialNumber = hv006.SerialNumber;
            // A null serial number becomes an empty string; a non-empty one is kept.
            if (String.IsNullOrEmpty(h.SerialNumber)) h.SerialNumber = String.Empty;
            // A zero or negative value is not copied, so the V1 field keeps its initial value of
            // 5.
            if (hv006.InterPacketTimestamp > 0) h.InterPacketTimestamp = hv006.InterPacketTimestamp;
            h.OperatingMode = 1;
            h.CaptureMode = 6;
            h.DataRecordSize = 68;
            h.CFIncluded = hv006.CFIncluded ? 1 : 0;
            h.OneStepClock = hv006.OneStepClock ? 1 : 0;
            h.DeltaMode = hv006.DeltaMode ? 1 : 0;
            h.ESMCMonitoring = hv006.ESMCMonitoring;
            h.ESMCTxMonitor = hv006.ESMCTxMonitor;
            h.HdrSize = 11;
            return h;
        }
        public string ConvertSamplesFrom006ToV1(object samples, int count)
        {
            // Every "0x" prefix and every space is stripped before splitting, so a row such as
            // "120, 0x1A, 0x2B" becomes the fields "120", "1A", "2B".
            var samp = ((string)samples).Replace("0x", "").Replace(" ", "").Split(',');
            // A short row, one with fewer than the 61 fields that the loop below swaps, keeps its
            // timestamp and gets 60 zero bytes, ending with a trailing comma.
            if (samp.Length < 61)
                return samp[0] + ",00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,";
            for (int z = 0; z < 15; z++)
            {
                // Group z covers fields 4z+1 to 4z+4, so field 0, the timestamp, is never swapped.
                // Swapping the outer pair and then the inner pair reverses the group, for example
                // "aa,bb,cc,dd" becomes "dd,cc,bb,aa". This reads fields 1 to 60.
                var h = z * 4 + 1;
                var t = samp[h];
                samp[h] = samp[h + 3];
                samp[h + 3] = t;
                t = samp[h + 1];
                samp[h + 1] = samp[h + 2];
                samp[h + 2] = t;
            }
            // The fields are rejoined with bare commas, with no spaces and no "0x" prefixes.
            // Fields after the 60th keep their order unswapped.
            return String.Join(",", samp);
        }

        /// <summary>
        /// Copies the V1 values field by field. Unlike the 006 step, it fills no defaults for empty
        /// values, and it does not copy a zero or negative InterPacketTimestamp.
        /// </summary>
        public Mode1588_Csv_V2 ConvertHeaderFromV1ToV2(object header)
        {
            var h = new Mode1588_Csv_V2();
            var hv1 = (Mode1588_Csv_V1)header;

            h.Version = "V2";
            h.FileId = "201655557";
            h.StartTime = hv1.StartTime;
            h.InstrumentName = hv1.InstrumentName;
            h.SerialNumber = hv1.SerialNumber;
            if (hv1.InterPacketTimestamp > 0) h.InterPacketTimestamp = hv1.InterPacketTimestamp;
            h.OperatingMode = 1;
            h.CaptureMode = 6;
            h.DataRecordSize = 68;
            h.CFIncluded = hv1.CFIncluded;
            h.OneStepClock = hv1.OneStepClock;
            h.DeltaMode = hv1.DeltaMode;
            h.ESMCMonitoring = hv1.ESMCMonitoring;
            h.ESMCTxMonitor = hv1.ESMCTxMonitor;
            return h;
        }
        /// <summary>
        /// Only TimestampPeriodV3 and P2PTimestampPlaneOffsetV3 get fixed values, 5.0 and 0. Every
        /// other field is copied from the V2 header, so a field added to V2 must also be listed
        /// here to reach V3.
        /// </summary>
        public Mode1588_Csv_V3 ConvertHeaderFromV2ToV3(object header)
        {
            var hv2 = (Mode1588_Csv_V2)header;
            return new Mode1588_Csv_V3
            {
                Version = "V3",
                TimestampPeriodV3 = 5.0,
                P2PTimestampPlaneOffsetV3 = 0,
                FileId = hv2.FileId,
                InterPacketTimestamp = hv2.InterPacketTimestamp,
                StartTime = hv2.StartTime,
                InstrumentName = hv2.InstrumentName,
                SerialNumber = hv2.SerialNumber,
                OperatingMode = hv2.OperatingMode,
                CaptureMode = hv2.CaptureMode,
                HdrSize = hv2.HdrSize,
                DataRecordSize = hv2.DataRecordSize,
                DataFormat = hv2.DataFormat,
                DeltaMode = hv2.DeltaMode,
                OneStepClock = hv2.OneStepClock,
                CFIncluded = hv2.CFIncluded,
                ESMCMonitoring = hv2.ESMCMonitoring,
                ESMCTxMonitor = hv2.ESMCTxMonitor,
                MeasurementId = hv2.MeasurementId,
                MasterSlave = hv2.MasterSlave,
                MSCaptureMode = hv2.MSCaptureMode,
                MSTestConfig = hv2.MSTestConfig,
                MSDeviceConfig = hv2.MSDeviceConfig,
                MSPort1SeedToDsource = hv2.MSPort1SeedToDsource,
                MSPort2SeedToDsource = hv2.MSPort2SeedToDsource,
                MSPort1TwoStep = hv2.MSPort1TwoStep,
                MSPort2TwoStep = hv2.MSPort2TwoStep,
                FirstPacketCounterOffset = hv2.FirstPacketCounterOffset,
                Port1PTPCounterOffset = hv2.Port1PTPCounterOffset,
                Port2PTPCounterOffset = hv2.Port2PTPCounterOffset,
                Port1SeedToD = hv2.Port1SeedToD,
                Port2SeedToD = hv2.Port2SeedToD,
                Port1IngressDelay1 = hv2.Port1IngressDelay1,
                Port1IngressDelay2 = hv2.Port1IngressDelay2,
                Port1EgressDelay1 = hv2.Port1EgressDelay1,
                Port1EgressDelay2 = hv2.Port1EgressDelay2,
                Port2IngressDelay1 = hv2.Port2IngressDelay1,
                Port2IngressDelay2 = hv2.Port2IngressDelay2,
                Port2EgressDelay1 = hv2.Port2EgressDelay1,
                Port2EgressDelay2 = hv2.Port2EgressDelay2,
                Port1SyncCorrectionField = hv2.Port1SyncCorrectionField,
                Port1FollowUpCorrectionField = hv2.Port1FollowUpCorrectionField,
                Port2SyncCorrectionField = hv2.Port2SyncCorrectionField,
                Port2FollowUpCorrectionField = hv2.Port2FollowUpCorrectionField,
                Port2DelReqCorrectionField = hv2.Port2DelReqCorrectionField,
                P1P2IntrinsicDelay = hv2.P1P2IntrinsicDelay,
                P2P1IntrinsicDelay = hv2.P2P1IntrinsicDelay,
                Port1AbsoluteTimeofDayCounterOffset = hv2.Port1AbsoluteTimeofDayCounterOffset,
                Port2AbsoluteTimeofDayCounterOffset = hv2.Port2AbsoluteTimeofDayCounterOffset,
                TransparentClockCalibrationP1P2 = hv2.TransparentClockCalibrationP1P2,
                TransparentClockCalibrationP2P1 = hv2.TransparentClockCalibrationP2P1,
                MasterOutputCsro = hv2.MasterOutputCsro
            };
        }
        /// <summary>
        /// Row text is identical in V1, V2 and V3; the cast throws if the sample is not a string.
        /// </summary>
        public string ConvertSamplesFromV1ToV2(object samples, int count)
        {
            return (string)samples;
        }
        public string ConvertSamplesFromV2ToV3(object samples, int count)
        {
            return (string)samples;
        }
        /// <summary>
        /// Fills the binary header from the header produced by the CSV chain. Strings go into
        /// fixed-size byte arrays, and counts are cast to byte. The result is also kept in _header
        /// for ConvertToBinarySamples.
        /// </summary>
        public override BaseFileHeader ConvertToBinaryHeader()
        {
            var h = new Mode1588Header_V3();
            var s = (Mode1588_Csv_V3)GetConvertedHeader();
            h.InstrumentName = new Byte[16];
            // A name shorter than 16 ASCII bytes leaves the remaining bytes 0. A longer one makes
            // CopyTo throw, because the array cannot hold it.
            Encoding.ASCII.GetBytes(s.InstrumentName).CopyTo(h.InstrumentName, 0);
            h.CaptureMode = (byte)s.CaptureMode;
            h.SerialNumber = new Byte[8];
            // The serial number follows the same rule with 8 bytes.
            Encoding.ASCII.GetBytes(s.SerialNumber).CopyTo(h.SerialNumber, 0);
            h.StartDateTime = ConvertDateToEpoch(s.StartTime, true);
            h.OpMode = (byte)s.OperatingMode;
            h.DataRecordSize = (byte)s.DataRecordSize;
            // Only the exact text "CAPTURE" maps to 0; any other value maps to 1.
            h.DataFormat = (uint)(s.DataFormat == "CAPTURE" ? 0 : 1);
            h.DeltaMode = (byte)s.DeltaMode;
            h.OneStepClock = (byte)s.OneStepClock;
            h.CFIncluded = (byte)s.CFIncluded;
            h.MeasurementID = (byte)s.MeasurementId;
            h.MasterSlave = (byte)s.MasterSlave;
            h.MScaptureMode = (byte)s.MSCaptureMode;
            h.MStestConfig = (byte)s.MSTestConfig;
            h.MSdeviceConfig = (byte)s.MSDeviceConfig;
            h.Port1SeedToDsource = (byte)s.MSPort1SeedToDsource;
            h.Port2SeedToDsource = (byte)s.MSPort2SeedToDsource;
            h.MSPort1TwoStep = (byte)s.MSPort1TwoStep;
            h.MSPort2TwoStep = (byte)s.MSPort2TwoStep;
            h.FirstPacketCounterOffset = s.FirstPacketCounterOffset;
            h.Port1PtpCounterOffset = s.Port1PTPCounterOffset;
            h.Port2PtpCounterOffset = s.Port2PTPCounterOffset;
            h.Port1SeedToD = s.Port1SeedToD;
            h.Port1IngressDelay1 = s.Port1IngressDelay1;
            h.Port1IngressDelay2 = s.Port1IngressDelay2;
            h.Port1EgressDelay1 = s.Port1EgressDelay1;
            h.Port1EgressDelay2 = s.Port1EgressDelay2;
            h.Port2IngressDelay1 = s.Port2IngressDelay1;
            h.Port2IngressDelay2 = s.Port2IngressDelay2;
            h.Port2EgressDelay1 = s.Port2EgressDelay1;
            h.Port2EgressDelay2 = s.Port2EgressDelay2;
            h.Port1SyncCorrectionField = s.Port1SyncCorrectionField;
            h.Port1FollowUpCorrectionField = s.Port1FollowUpCorrectionField;
            h.Port2SyncCorrectionField = s.Port2SyncCorrectionField;
            h.Port2FollowUpCorrectionField = s.Port2FollowUpCorrectionField;
            h.Port2DelayRequestCorrectionField = s.Port2DelReqCorrectionField;
            h.Port1toPort2IntrinsicDelay = s.P1P2IntrinsicDelay;
            h.Port2toPort1IntrinsicDelay = s.P2P1IntrinsicDelay;
            h.Port1AbsoluteToDcounterOffset = s.Port1AbsoluteTimeofDayCounterOffset;
            h.Port2AbsoluteToDcounterOffset = s.Port2AbsoluteTimeofDayCounterOffset;
            h.TransparentClockCalibrationPort1toPort2 = s.TransparentClockCalibrationP1P2;
            h.TransparentClockCalibrationPort2toPort1 = s.TransparentClockCalibrationP2P1;
            h.Port2SeedToD = s.Port2SeedToD;
            h.MasterOutputCSRO = s.MasterOutputCsro;
            h.ESMC = GetEsmcConfiguration(s); 
            h.P2PTimestampPlaneOffset = s.P2PTimestampPlaneOffsetV3;
            h.TimestampPeriod = s.TimestampPeriodV3;
            _header = h;
            return h;
        }
        /// <summary>
        /// Bits 0 and 1 come from ESMCMonitoring containing "P1P2" and "P2P1", and bits 2 and 3
        /// from ESMCTxMonitor containing the same texts; bytes 1 to 7 stay 0. For example,
        /// ESMCMonitoring "P1P2" with ESMCTxMonitor "P2P1" gives 1 + 8 = 9, and "NONE" in both
        /// gives 0.
        /// </summary>
        private Byte[] GetEsmcConfiguration(Mode1588_Csv_V2 currHdr)
        {
            var esmc = new Byte[8];
            var p1tx = (currHdr.ESMCMonitoring.Contains("P1P2") ? 0x1 : 0);
            var p2tx = (currHdr.ESMCMonitoring.Contains("P2P1") ? 0x1 : 0);
            var p1rx = (currHdr.ESMCTxMonitor.Contains("P1P2") ? 0x1 : 0);
            var p2rx = (currHdr.ESMCTxMonitor.Contains("P2P1") ? 0x1 : 0);
            esmc[0] = (Byte)(p1tx + p2tx * 2 + p1rx * 4 + p2rx * 8);
            return esmc;

        }
        /// <summary>
        /// Parses one row. Field 0 is the timestamp, the next fields fill PTPData, and the four
        /// fields after those are read as the Direction, C1, Ptp57byte and Ptp58byte hex bytes. Any
        /// exception, such as a missing field, a bad number, or a _header that is not a
        /// Mode1588Header_V2, is caught and sets count to 0, and the reused array is still
        /// returned.
        /// </summary>
        public override BaseFileSamples ConvertToBinarySamples(object samples, ref int count)
        {
            try
            {
                // Assumes the row yields one sample; the catch lowers this to 0.
                count = 1;
                var fields = ((StringSamples)samples).Samples.Split(',').Select(item => item.Trim()).ToArray();
                // The first field is always added to the running value. For example, rows 100 and
                // 50 give 100 and then 150 when DeltaMode is 1, because the running value then
                // tracks the last absolute time, but 100 and 50 when it is not.
                _binarySamples.Samples[0].Timestamp = long.Parse(fields[0], BasePacketFile.UkCulture) + _clockLong;
                if (((Mode1588Header_V2)_header).DeltaMode == 1)
                    _clockLong = _binarySamples.Samples[0].Timestamp;
                var i = 0;
                // The loop stops when either the PTPData array or the row's fields run out, and
                // afterwards i equals the number of data bytes read.
                for (i = 0; i < _binarySamples.Samples[0].PTPData.Length && i + 1 < fields.Length; i++)
                {
                    // The value comes from fields[i + 1], because field 0 is the timestamp. An empty or
                    // unreadable hex byte is stored as 0, so no byte keeps the previous row's value.
                    if (fields[i + 1] != String.Empty)
                    {
                        byte val;
                        if (!byte.TryParse(fields[i + 1], System.Globalization.NumberStyles.HexNumber, BasePacketFile.UkCulture, out val))
                            val = 0;

                        _binarySamples.Samples[0].PTPData[i] = val;
                    }
                    else
                        _binarySamples.Samples[0].PTPData[i] = 0;
                }
                // These four reads continue from the field after the last data byte. A row that
                // ends early makes fields[i + 1] go out of range, and the catch then sets count to
                // 0.
                _binarySamples.Samples[0].Direction = byte.Parse(fields[i + 1], System.Globalization.NumberStyles.HexNumber, BasePacketFile.UkCulture); i++;
                _binarySamples.Samples[0].C1 = byte.Parse(fields[i + 1], System.Globalization.NumberStyles.HexNumber, BasePacketFile.UkCulture); i++;
                _binarySamples.Samples[0].Ptp57byte = byte.Parse(fields[i + 1], System.Globalization.NumberStyles.HexNumber, BasePacketFile.UkCulture); i++;
                _binarySamples.Samples[0].Ptp58byte = byte.Parse(fields[i + 1], System.Globalization.NumberStyles.HexNumber, BasePacketFile.UkCulture);
            }
            catch
            {
                count = 0;
            }
            return _binarySamples;
        }
    }
}
