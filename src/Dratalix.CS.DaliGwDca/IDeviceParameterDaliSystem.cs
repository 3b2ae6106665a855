/*
 * Groups the parameter areas of one DALI system: addressing, settings, commissioning, groups,
 * single devices, real devices and scenes. Each area is exposed through a getter, and
 * ProjectDeviceId is the only settable member.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface IDeviceParameterDaliSystem : ICanFireDebugMsgEvent
    {
        #region Properties

        EnumAddressing Addressing { get; }
        IDeviceParameterSettings Settings { get; }
        IDeviceParameterDaliCommissioning DaliCommissioning { get; }
        IDeviceParameterDaliGroups DaliGroups { get; }
        IDeviceParameterDaliSingleDevices DaliSingleDevices { get; }
        IDeviceParameterDaliRealDevices DaliRealDevices { get; }
        IDeviceParameterDaliScenes DaliScenes { get; }
        UInt64 ProjectDeviceId { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Looks up the channel parameters that belong to a given project module instance.
        /// </summary>
        IDeviceParameterDaliChannel GetDaliChannel(
            Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance);
        #endregion
    }
}
