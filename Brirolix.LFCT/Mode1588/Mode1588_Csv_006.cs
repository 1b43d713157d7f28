/*
 * Reads the header of a 1588 capture CSV in the numbered layouts, one text line at a time, into
 * public fields that ConvertHeaderFrom006ToV1 turns into a V1 header.
 */
using System.IO;

namespace Brirolix.LFCT.Mode1588
{
    public class Mode1588_Csv_006 : CsvBaseHeader
    {
        public string FileId;
        public string Version;
        /// <summary>
        /// Starts at 5 and keeps that value unless GetInterPacketTimestamp replaces it.
        /// </summary>
        public int InterPacketTimestamp = 5;
        public string StartTime;
        public string InstrumentName;
        public string SerialNumber;
        public int CaptureMode;
        public int DataRecordSize;
        public bool DeltaMode;
        public bool OneStepClock;
        public bool CFIncluded;
        public string ESMCMonitoring = "NONE";
        public string ESMCTxMonitor = "NONE";
        public bool Is1588Detected;

        public override string GetVersion()
        {
            return "0.06";
        }

        /// <summary>
        /// The flag fields only go from false to true: once a line sets one, its guard skips the
        /// check, so later lines cannot clear it. The start time is looked for under "Start" first
        /// and under "Saved" only when that fails.
        /// </summary>
        public override void RecognizeLine(TextReader reader, string s)
        {
            var t = string.Empty;
            if (!Is1588Detected) Is1588Detected = GetCommaAttribute(s, "1588 Timestamp and Packet Data", ref t);
            GetInterPacketTimestamp(s, ref InterPacketTimestamp);
            GetCommaAttribute(s, "Paragon Capture", ref Version);
            if (!GetAttribute(s, "Start", ref StartTime, 1, true)) GetCommaAttribute(s, "Saved", ref StartTime, 1, true);
            GetCommaAttribute(s, "Instrument Name", ref InstrumentName, 1, true);
            GetAttributeWithMissingComma(s, "Instrument Name", "Serial Number", ref SerialNumber, 3);
            GetAttribute(s, "Capture Mode", ref CaptureMode);
            GetAttribute(s, "Data Record Size", ref DataRecordSize);
            if (!CFIncluded) CFIncluded = GetCommaAttribute(s, "CF included", ref t);
            if (!OneStepClock) OneStepClock = GetCommaAttribute(s, "1step clock", ref t);
            if (!DeltaMode) DeltaMode = GetCommaAttribute(s, "1588 Delta Delay Mode", ref t);
            GetAttribute(s, "ESMC Monitoring", ref ESMCMonitoring);
            GetAttribute(s, "ESMC Tx Monitor", ref ESMCTxMonitor);
        }
    }
}
