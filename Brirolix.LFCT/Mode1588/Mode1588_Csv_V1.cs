/*
 * Holds the V1 header of a 1588 capture CSV. RecognizeLine fills the fields from lines matched by
 * their key text, and SaveHeader writes one "key: value," line per value. The field initializers
 * are the values a header keeps when a line is missing. They also cover what
 * ConvertHeaderFrom006ToV1 leaves unset, such as DataFormat and a non-positive
 * InterPacketTimestamp.
 */
namespace Brirolix.LFCT.Mode1588
{
    public class Mode1588_Csv_V1 : CsvBaseHeader
    {
        /// <summary>
        /// Recognize accepts a V1 file only when this field reads back as this exact value,
        /// together with version "V1", capture mode 6 and the 1588 marker line.
        /// </summary>
        public string FileId = "201655557";
        public string Version = "V1";
        public int InterPacketTimestamp = 5;
        public string StartTime;
        public string InstrumentName = "PARAGON";
        public string SerialNumber;
        public int OperatingMode = 1;
        public int CaptureMode = 6;
        public int HdrSize = 11;
        public int DataRecordSize = 68;
        public string DataFormat = "CAPTURE";
        public int DeltaMode = 1;
        public int OneStepClock = 0;
        public int CFIncluded = 0;
        public string ESMCMonitoring = "NONE";
        public string ESMCTxMonitor = "NONE";
        public bool Is1588Detected;

        public override string GetVersion()
        {
            return "V1";
        }

        /// <summary>
        /// Not every written value is read back. OperatingMode, HdrSize and DataFormat are never
        /// set here, so a file that is read in keeps their initial values.
        /// </summary>
        public override void RecognizeLine(System.IO.TextReader reader, string s)
        {
            var t = string.Empty;
            if (!Is1588Detected) Is1588Detected = GetCommaAttribute(s, "1588 Timestamp and Packet Data", ref t);
            GetInterPacketTimestamp(s, ref InterPacketTimestamp); 
            GetAttribute(s, "File Version", ref Version);
            GetAttribute(s, "File ID", ref FileId);
            GetAttribute(s, "Start", ref StartTime);
            GetAttribute(s, "Instrument Name", ref InstrumentName);
            GetAttribute(s, "Serial Number", ref SerialNumber);
            GetAttribute(s, "Capture Mode", ref CaptureMode);
            GetAttribute(s, "Data Record Size", ref DataRecordSize);
            GetAttribute(s, "Delta Mode", ref DeltaMode);
            GetAttribute(s, "CF included", ref CFIncluded);
            GetAttribute(s, "1step clock", ref OneStepClock);
            GetAttribute(s, "ESMC Monitoring", ref ESMCMonitoring);
            GetAttribute(s, "ESMC Tx Monitor", ref ESMCTxMonitor);
        }

        public override void SaveHeader(FileWriter writer)
        {
            // This first line is what the numbered-layout reader looks for to set Version. The
            // "1588 Timestamp and Packet Data" line below is what every reader looks for to set
            // Is1588Detected.
            writer.WriteLine("Paragon Capture,");                        
            writer.WriteLine("File ID: {0},", FileId);
            writer.WriteLine("File Version: {0},", Version);
            writer.WriteLine("1588 Timestamp and Packet Data,"); 
            writer.WriteLine("Inter-packet Timestamp ({0}ns clocks),", InterPacketTimestamp); 
            writer.WriteLine("Start: {0},", StartTime);
            writer.WriteLine("Instrument Name: {0},", InstrumentName);
            writer.WriteLine("Serial Number: {0},", SerialNumber);            
            writer.WriteLine("Operating Mode: {0},", OperatingMode);     
            writer.WriteLine("Capture Mode: {0},", CaptureMode);
            writer.WriteLine("Operating Mode Hdr Size: {0},", HdrSize);
            writer.WriteLine("Data Record Size: {0},", DataRecordSize);
            writer.WriteLine("Data Format: {0},", DataFormat);
            writer.WriteLine("1588 Settings,");
            writer.WriteLine("Delta Mode: {0},", DeltaMode);
            writer.WriteLine("1Step Clock: {0},", OneStepClock);
            writer.WriteLine("CF included: {0},", CFIncluded);
            writer.WriteLine("ESMC Monitoring: {0},", ESMCMonitoring);
            writer.WriteLine("ESMC Tx Monitor: {0},", ESMCTxMonitor);

        }
    }
}
