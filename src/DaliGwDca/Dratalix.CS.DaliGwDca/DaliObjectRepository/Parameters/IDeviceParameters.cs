/*
 * Declares contracts for DALI gateway device parameters: a channel, commissioning with its
 * device-search results and group assignments, a single group and the group collection. Each
 * interface can fire debug messages. Every interface except the channel one has ResetToDefault,
 * and some add narrower SetXToDefault methods that reset one part only.
 */
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDeviceParameterDaliChannel
        : ICanFireDebugMsgEvent
    {
        EnumDaliChannelType ChannelType { get; }

        byte Number { get; }
    }

    public interface IDeviceParameterDaliCommissioning
        : ICanFireDebugMsgEvent
    {
        IDeviceParameterDaliCommissioningDeviceSearch DeviceSearch { get; }

        IDeviceParameterDaliCommissioningGroups Groups { get; }

        void ResetToDefault();
    }

    public interface IDeviceParameterDaliCommissioningDeviceSearch
        : ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Each found real device can report several device types, hence a list of lists; the
        /// sub-info list below has the same nested shape.
        /// </summary>
        List<List<EnumDaliDeviceType>> FoundRealDevicesDeviceTypes { get; }
        List<List<SubInformationOfDaliDeviceType>> FoundRealDevicesSubInfos { get; }
        List<uint> FoundRealDevicesLongAddresses { get; }

        /// <summary>
        /// diff search result with dictionary with evg numer and long addresses
        /// </summary>
        /// <param name="_dicLongAddressesWithEvgNumber"></param>
        /// <returns></returns>
        bool HasChangedFoundRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber);

        void ResetToDefault();
        /// <summary>
        /// The found-device setters take dictionaries keyed by an int device number, while the
        /// getters above expose plain lists.
        /// </summary>
        void SetFoundRealDevicesDeviceTypes(Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber);
        void SetFoundRealDevicesDeviceTypesToDefault();
        void SetFoundRealDevicesSubInfos(Dictionary<int, List<SubInformationOfDaliDeviceType>> dicSubInfosOfDaliDeviceTypesWithEvgNumber);
        void SetFoundRealDevicesSubInfosToDefault();

        /// <summary>
        /// Takes the same dictionary shape as HasChangedFoundRealDevicesLongAddresses, so a
        /// dictionary that was compared can then be stored.
        /// </summary>
        void SetFoundRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber);
        void SetFoundRealDevicesLongAddressesToDefault();
    }

    public interface IDeviceParameterDaliCommissioningGroups
        : ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Settable as a whole list; the group collection below exposes GroupAssignments of the
        /// same type.
        /// </summary>
        List<GroupAssignmentTable> GroupAssignments { get; set; }

        void ResetToDefault();
    }

    public interface IDeviceParameterDaliGroup
        : ICanFireDebugMsgEvent
    {
        uint Number { get; }

        EnumDaliGroupType DaliGroupType { get; }

        string Name { get; set; }

        /// <summary>
        /// The limit is given in bytes, not characters, so names with multi-byte characters hold
        /// fewer characters.
        /// </summary>
        long GetNameMaxSizeInByte();
        void ResetToDefault();
        void SetNameToDefault();

        void SetDaliGroupTypeToDefault();
    }

    public interface IDeviceParameterDaliGroups
        : ICanFireDebugMsgEvent
    {
        /// <summary>
        /// A byte count caps the number of groups at 255, although GetDaliGroup takes a uint
        /// number.
        /// </summary>
        byte Count { get; }

        List<EmptyContainerTable> EmptyContainers { get; set; }

        List<GroupAssignmentTable> GroupAssignments { get; set; }

        IDeviceParameterDaliGroup GetDaliGroup(uint _nNumber);

        void ResetToDefault();

        void SetEmptyContainerToDefault();

        void SetGroupAssignmentsToDefault();
    }
}
