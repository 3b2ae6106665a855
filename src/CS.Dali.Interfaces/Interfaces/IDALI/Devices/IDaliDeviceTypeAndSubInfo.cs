/*
 * Pairs a DALI device type with its sub-type information.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliDeviceTypeAndSubInfo
    {
        EnumDaliDeviceType DaliDeviceType { get; }
        SubInformationOfDaliDeviceType SubInfo { get; }
    }
}
