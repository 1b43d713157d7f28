namespace Brirolix.LFCT
{
    public class LFCConversionOptions
    {
        public LFCConversionTarget ConversionTarget { get; set; }
    }

    /// <summary>
    /// TiePx rounds TIE values to the 5 ns resolution of P-X; TieNeo keeps them as stored.
    /// </summary>
    public enum LFCConversionTarget
    {
        Latest,
        TieNeo,
        TiePx
    }

    public enum LFCPtpMessageType
    {
        Undefined,
        Sync,
        DelayRequest
    }
}
