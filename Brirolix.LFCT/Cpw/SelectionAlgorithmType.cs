/*
 * Enum of selection algorithms; BandPercentage is its only member.
 */
namespace Brirolix.LFCT.Cpw
{
    public enum SelectionAlgorithmType
    {
        BandPercentage
    }
}
