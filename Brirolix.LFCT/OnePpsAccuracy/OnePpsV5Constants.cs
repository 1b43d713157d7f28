/*
 * Fixed lengths for the two CCSA time message types, both 23.
 */
namespace Brirolix.LFCT.OnePpsAccuracy
{
    static class OnePpsV5Constants
    {
        public const int CcsaTimeEventMessageLength = 23;
        public const int CcsaTimeInformationMessageLength = 23;
    }
}
