namespace Brirolix.LFCT
{
    /// <summary>
    /// One file to convert. With no TargetFileName the converted file replaces FileName.
    /// </summary>
    public class LFCTData
    {
        public LFCTConversionType ConversionType { get; set; }

        public string FileName { get; set; }

        public string TargetFileName { get; set; }
    }
}
