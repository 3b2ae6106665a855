/*
 * Declares a wrapper around an ETS project device that provides its info, naming, state tracking
 * and access to installed versions and the interface object device. The version and
 * interface-object getters take a Func<bool> callback that the implementation can query to decide
 * whether to abandon a long read.
 */
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    public interface ICSDevice : System.IComparable<ICSDevice>
    {
        IDevice Device { get; }
        IDeviceInfo Info { get; }

        string CreateName();

        string GetDescription();
        string GetDescriptionAndName();

        EnumDeviceState GetDeviceState();

        string GetInstalledApplicationVersion(System.Func<bool> _fncDoCancel);
        string GetInstalledStackVersion(System.Func<bool> _fncDoCancel);
        /// <summary>
        /// The firmware version is a nullable ushort, so callers must handle null; the application
        /// and stack versions are strings.
        /// </summary>
        ushort? GetInstalledFirmwareVersion(System.Func<bool> _fncDoCancel);

        IInterfaceObjectDevice GetInterfaceObjectDevice(System.Func<bool> _fncDoCancel);

        ushort? GetManufacturerIdFromProductDataBase();
        
        bool IsMatchDevice(bool? _fnIsSelected, EnumDeviceState? _enStates);

        void ResetDeviceState();
        void ResetDeviceStateAndInterfaceObjectsOfDevice();
        void ResetInterfaceObjectsOfDevice();

        void SetDeviceState(EnumDeviceState _eDeviceState);
    }
}
