namespace Brirolix.LFCT.OnePpsAccuracy
{
    /// <summary>
    /// Message subtypes of TodMessageSubType; the code names no member.
    /// </summary>
    public enum NmeaTodSubType : byte
    {
    }

    public enum G8271TodSubType : byte
    {
    }

    public enum CcsaTodSubType : byte
    {
    }
}
