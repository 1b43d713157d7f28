/*
 * Lists the PTP message kinds, numbered from 1.
 */
namespace LFCTCommandLine
{
    public enum MessageType
    {
        Sync = 1,
        DelayRequest = 2,
        Unknown = 3
    }
}
