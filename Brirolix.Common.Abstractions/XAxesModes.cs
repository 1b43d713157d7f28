namespace Brirolix.Common.Enums
{
    /// <summary>
    /// X axis display mode of IApiSettings.XAxesMode; the code names no member.
    /// </summary>
    public enum XAxesModes
    {
    }
}
