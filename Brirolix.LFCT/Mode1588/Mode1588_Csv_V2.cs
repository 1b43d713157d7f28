/*
 * Reads and writes the header lines that the second version of the 1588 capture CSV adds on top of
 * the first. Each header line goes through RecognizeLine, which lets the base version try it first
 * and then tries every label below, storing a match in its field. SaveHeader writes the base
 * header and then one "Label: value," line per field in a fixed order. Every field is written
 * whether or not its label was read, so the read labels and the written labels must stay worded
 * alike for a saved file to read back.
 */
using System.IO;

namespace Brirolix.LFCT.Mode1588
{
    /// <summary>
    /// V2 adds the master/slave capture settings and the port calibration values to V1, each as
    /// a "Label: value," line.
    /// </summary>
    public class Mode1588_Csv_V2 : Mode1588_Csv_V1
    {
        /// <summary>
        /// Capture settings and calibration values, one per header label; all are ints, so each
        /// header value is held as a whole number.
        /// </summary>
        public int MeasurementId;
        public int MasterSlave;
        public int MSCaptureMode;
        public int MSTestConfig;
        public int MSDeviceConfig;
        /// <summary>
        /// The field names end in Dsource while the labels read "Seed ToD Source"; the label text,
        /// not the field name, is what a file carries.
        /// </summary>
        public int MSPort1SeedToDsource;
        public int MSPort2SeedToDsource;
        public int MSPort1TwoStep;
        public int MSPort2TwoStep;
        public int FirstPacketCounterOffset;
        public int Port1PTPCounterOffset;
        public int Port2PTPCounterOffset;
        public int Port1SeedToD;
        public int Port2SeedToD;
        public int Port1IngressDelay1;
        public int Port1IngressDelay2;
        public int Port1EgressDelay1;
        public int Port1EgressDelay2;
        public int Port2IngressDelay1;
        public int Port2IngressDelay2;
        public int Port2EgressDelay1;
        public int Port2EgressDelay2;
        public int Port1SyncCorrectionField;
        public int Port1FollowUpCorrectionField;
        public int Port2SyncCorrectionField;
        public int Port2FollowUpCorrectionField;
        public int Port2DelReqCorrectionField;
        public int P1P2IntrinsicDelay;
        public int P2P1IntrinsicDelay;
        public int Port1AbsoluteTimeofDayCounterOffset;
        public int Port2AbsoluteTimeofDayCounterOffset;
        public int TransparentClockCalibrationP1P2;
        public int TransparentClockCalibrationP2P1;
        public int MasterOutputCsro;

        /// <summary>
        /// Called once per header line with its raw text; the reader is only passed on to the base
        /// version. The tests show labels matching regardless of case, so a line such as "master
        /// slave: 2" fills MasterSlave.
        /// </summary>
        public override void RecognizeLine(TextReader reader, string s)
        {
            // The base version runs first, so the V1 labels are tried on every line before the V2
            // labels.
            base.RecognizeLine(reader, s);
            GetAttribute(s, "Measurement ID", ref MeasurementId);
            GetAttribute(s, "Master Slave", ref MasterSlave);
            GetAttribute(s, "MS Capture Mode", ref MSCaptureMode);
            GetAttribute(s, "MS Test Config", ref MSTestConfig);
            GetAttribute(s, "MS Device Config", ref MSDeviceConfig);
            // Labels that begin alike, such as this one and "Port1 Seed ToD" below, are each tried
            // on every line; a new label must be added here and in SaveHeader with the same
            // wording so a written file reads back.
            GetAttribute(s, "MS Port1 Seed ToD Source", ref MSPort1SeedToDsource);
            GetAttribute(s, "MS Port2 Seed ToD Source", ref MSPort2SeedToDsource);
            GetAttribute(s, "MS Port1 Two Step", ref MSPort1TwoStep);
            GetAttribute(s, "MS Port2 Two Step", ref MSPort2TwoStep);
            GetAttribute(s, "First Packet Counter Offset", ref FirstPacketCounterOffset);
            GetAttribute(s, "Port1 PTP Counter Offset", ref Port1PTPCounterOffset);
            GetAttribute(s, "Port2 PTP Counter Offset", ref Port2PTPCounterOffset);
            GetAttribute(s, "Port1 Seed ToD", ref Port1SeedToD);
            GetAttribute(s, "Port2 Seed ToD", ref Port2SeedToD);
            GetAttribute(s, "Port1 Ingress Delay1", ref Port1IngressDelay1);
            GetAttribute(s, "Port1 Ingress Delay2", ref Port1IngressDelay2);
            GetAttribute(s, "Port1 Egress Delay1", ref Port1EgressDelay1);
            GetAttribute(s, "Port1 Egress Delay2", ref Port1EgressDelay2);
            GetAttribute(s, "Port2 Ingress Delay1", ref Port2IngressDelay1);
            GetAttribute(s, "Port2 Ingress Delay2", ref Port2IngressDelay2);
            GetAttribute(s, "Port2 Egress Delay1", ref Port2EgressDelay1);
            GetAttribute(s, "Port2 Egress Delay2", ref Port2EgressDelay2);
            GetAttribute(s, "Port1 Sync Correction Field", ref Port1SyncCorrectionField);
            GetAttribute(s, "Port1 FollowUp Correction Field", ref Port1FollowUpCorrectionField);
            GetAttribute(s, "Port2 Sync Correction Field", ref Port2SyncCorrectionField);
            GetAttribute(s, "Port2 FollowUp Correction Field", ref Port2FollowUpCorrectionField);
            GetAttribute(s, "Port2 Delay Request Correction Field", ref Port2DelReqCorrectionField);
            GetAttribute(s, "P1P2 Intrinsic Delay", ref P1P2IntrinsicDelay);
            GetAttribute(s, "P2P1 Intrinsic Delay", ref P2P1IntrinsicDelay);
            GetAttribute(s, "Port1 Absolute Time of Day Counter Offset", ref Port1AbsoluteTimeofDayCounterOffset);
            GetAttribute(s, "Port2 Absolute Time of Day Counter Offset", ref Port2AbsoluteTimeofDayCounterOffset);
            GetAttribute(s, "Transparent Clock Calibration P1P2", ref TransparentClockCalibrationP1P2);
            GetAttribute(s, "Transparent Clock Calibration P2P1", ref TransparentClockCalibrationP2P1);
            GetAttribute(s, "Master Output CSRO", ref MasterOutputCsro);
        }

        /// <summary>
        /// Writes the base header first, then every V2 field in the order listed; V3 appends its
        /// own lines after these, which is the order the update test expects.
        /// </summary>
        public override void SaveHeader(FileWriter writer)
        {
            // Kept first so the V1 lines precede the V2 block, matching the layout the tests read
            // back.
            base.SaveHeader(writer);
            // Each line is "Label: value," with a trailing comma and the same label text
            // RecognizeLine looks for; for example MeasurementId 7 is written as "Measurement ID:
            // 7,".
            writer.WriteLine("Measurement ID: {0},", MeasurementId);
            writer.WriteLine("Master Slave: {0},", MasterSlave);
            writer.WriteLine("MS Capture Mode: {0},", MSCaptureMode);
            writer.WriteLine("MS Test Config: {0},", MSTestConfig);
            writer.WriteLine("MS Device Config: {0},", MSDeviceConfig);
            writer.WriteLine("MS Port1 Seed ToD Source: {0},", MSPort1SeedToDsource);
            writer.WriteLine("MS Port2 Seed ToD Source: {0},", MSPort2SeedToDsource);
            writer.WriteLine("MS Port1 Two Step: {0},", MSPort1TwoStep);
            writer.WriteLine("MS Port2 Two Step: {0},", MSPort2TwoStep);
            writer.WriteLine("First Packet Counter Offset: {0},", FirstPacketCounterOffset);
            writer.WriteLine("Port1 PTP Counter Offset: {0},", Port1PTPCounterOffset);
            writer.WriteLine("Port2 PTP Counter Offset: {0},", Port2PTPCounterOffset);
            writer.WriteLine("Port1 Seed ToD: {0},", Port1SeedToD);
            writer.WriteLine("Port2 Seed ToD: {0},", Port2SeedToD);
            writer.WriteLine("Port1 Ingress Delay1: {0},", Port1IngressDelay1);
            writer.WriteLine("Port1 Ingress Delay2: {0},", Port1IngressDelay2);
            writer.WriteLine("Port1 Egress Delay1: {0},", Port1EgressDelay1);
            writer.WriteLine("Port1 Egress Delay2: {0},", Port1EgressDelay2);
            writer.WriteLine("Port2 Ingress Delay1: {0},", Port2IngressDelay1);
            writer.WriteLine("Port2 Ingress Delay2: {0},", Port2IngressDelay2);
            writer.WriteLine("Port2 Egress Delay1: {0},", Port2EgressDelay1);
            writer.WriteLine("Port2 Egress Delay2: {0},", Port2EgressDelay2);
            writer.WriteLine("Port1 Sync Correction Field: {0},", Port1SyncCorrectionField);
            writer.WriteLine("Port1 FollowUp Correction Field: {0},", Port1FollowUpCorrectionField);
            writer.WriteLine("Port2 Sync Correction Field: {0},", Port2SyncCorrectionField);
            writer.WriteLine("Port2 FollowUp Correction Field: {0},", Port2FollowUpCorrectionField);
            writer.WriteLine("Port2 Delay Request Correction Field: {0},", Port2DelReqCorrectionField);
            writer.WriteLine("P1P2 Intrinsic Delay: {0},", P1P2IntrinsicDelay);
            writer.WriteLine("P2P1 Intrinsic Delay: {0},", P2P1IntrinsicDelay);
            writer.WriteLine("Port1 Absolute Time of Day Counter Offset: {0},", Port1AbsoluteTimeofDayCounterOffset);
            writer.WriteLine("Port2 Absolute Time of Day Counter Offset: {0},", Port2AbsoluteTimeofDayCounterOffset);
            writer.WriteLine("Transparent Clock Calibration P1P2: {0},", TransparentClockCalibrationP1P2);
            writer.WriteLine("Transparent Clock Calibration P2P1: {0},", TransparentClockCalibrationP2P1);
            // The last V2 line; V3 writes its timestamp period and plane offset right after it.
            writer.WriteLine("Master Output CSRO: {0},", MasterOutputCsro);
        }
    }
}
