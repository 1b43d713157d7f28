/*
 * Header layouts of the 1588 binary format. Mode1588Header_V3 derives from Mode1588Header_V2, so
 * its bytes are the V2 fields followed by P2PTimestampPlaneOffset and TimestampPeriod. With Pack =
 * 1 there is no padding: the V2 fields take 159 bytes and V3 adds 12. BaseFileHeader.SaveHeader
 * and ReadStruct marshal them in declaration order, so reordering, adding or resizing a field
 * changes the file format.
 */
using System.Runtime.InteropServices;

namespace Brirolix.LFCT.Mode1588
{
    /// <summary>
    /// Header of a 1588 binary file, saved packed and little-endian in field order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Mode1588Header_V2 : BaseFileHeader
    {
        /// <summary>
        /// Marshalled as a fixed slot of exactly 16 bytes, whatever text it holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] InstrumentName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] SerialNumber;
        /// <summary>
        /// Unix time of the start, in seconds.
        /// </summary>
        public long StartDateTime;
        public byte OpMode;
        public byte CaptureMode;
        /// <summary>
        /// A single byte, so its value ranges from 0 to 255.
        /// </summary>
        public byte DataRecordSize;
        /// <summary>
        /// 0 for CAPTURE, 1 for any other format.
        /// </summary>
        public uint DataFormat;
        public byte DeltaMode;
        public byte OneStepClock;
        public byte CFIncluded;
        public byte MeasurementID;
        public byte MasterSlave;
        public byte MScaptureMode;
        public byte MStestConfig;
        public byte MSdeviceConfig;
        public byte Port1SeedToDsource;
        public byte Port2SeedToDsource;
        public byte MSPort1TwoStep;
        public byte MSPort2TwoStep;
        public int FirstPacketCounterOffset;
        public int Port1PtpCounterOffset;
        public int Port2PtpCounterOffset;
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
        public int Port2DelayRequestCorrectionField;
        public int Port1toPort2IntrinsicDelay;
        public int Port2toPort1IntrinsicDelay;
        public int Port1AbsoluteToDcounterOffset;
        public int Port2AbsoluteToDcounterOffset;
        public int TransparentClockCalibrationPort1toPort2;
        public int TransparentClockCalibrationPort2toPort1;
        public int MasterOutputCSRO;
        /// <summary>
        /// ESMC monitoring bits in byte 0; see Mode1588_Csv.GetEsmcConfiguration.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] ESMC;
    }

    /// <summary>
    /// Appends fields after all of V2's, so the first 159 bytes of a V3 header read as a V2 header.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Mode1588Header_V3 : Mode1588Header_V2
    {
        /// <summary>
        /// Four bytes, followed by an eight-byte double; with Pack = 1 the double is not aligned.
        /// </summary>
        public int P2PTimestampPlaneOffset;
        /// <summary>
        /// Timestamp period in nanoseconds.
        /// </summary>
        public double TimestampPeriod;
    }
}
