using System.IO;

namespace Brirolix.LFCT.NTP
{
    /// <summary>
    /// Header of an NTP flow CSV: "Falcon NTP Flow," and "File Version: V1," lines, then the
    /// columns T1,T2,T3,T4 in seconds.
    /// </summary>
    public class NTP_Csv_V1 : CsvBaseHeader
    {
        public const string NtpVersionName = "NTP csv V1";

        public string Version = string.Empty;

        public override void RecognizeLine(TextReader reader, string s)
        {
            var t = string.Empty;
            if (!IsDetected) IsDetected = GetCommaAttribute(s, "Falcon NTP Flow", ref t);
            GetAttribute(s, "File Version", ref Version);
        }

        public bool Recognize()
        {
            return IsDetected && Version == "V1";
        }
    }
}
