/*
 * Extends the V2 capture header with a timestamp period and a plane offset, parsed from and
 * written back as "Label: value," lines after all V2 lines.
 */
using System.IO;

namespace Brirolix.LFCT.Mode1588
{
    /// <summary>
    /// V3 adds the timestamp period (ns) and the peer-to-peer timestamp plane offset to V2.
    /// </summary>
    public class Mode1588_Csv_V3 : Mode1588_Csv_V2
    {
        /// <summary>
        /// Defaults to 5.0, which an update of an older file without this line writes out as
        /// "Timestamp Period: 5,".
        /// </summary>
        public double TimestampPeriodV3 = 5.0;
        public int P2PTimestampPlaneOffsetV3;

        public override void RecognizeLine(TextReader reader, string s)
        {
            base.RecognizeLine(reader, s);
            GetAttribute(s, "Timestamp Period", ref TimestampPeriodV3);
            GetAttribute(s, "P2P Timestamp Plane Offset", ref P2PTimestampPlaneOffsetV3);
        }

        public override void SaveHeader(FileWriter writer)
        {
            base.SaveHeader(writer);
            writer.WriteLine("Timestamp Period: {0},", TimestampPeriodV3);
            writer.WriteLine("P2P Timestamp Plane Offset: {0},", P2PTimestampPlaneOffsetV3);
        }
    }
}
