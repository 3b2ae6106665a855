/*
 * Entry point to the device parameters, exposing the raw Parameters, the Global state and one
 * parameter set per DALI system. It also answers which addressing a given DALI system has and must
 * be disposed.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface IDeviceParameterManager : IDisposable, ICanFireDebugMsgEvent
    {
        #region Properties

        IParameterManager Parameters { get; }
        IDeviceParameterGlobal Global { get; }
        #endregion

        #region Methods

        bool HasAddressingForCentralControl(
            EnumDaliSystem _eDaliSystem);

        /// <summary>
        /// Returns both answers in one call through out parameters, one for DALI groups and one for
        /// single devices of the given system.
        /// </summary>
        void GetHasAddressingFlags(
            EnumDaliSystem _eDaliSystem,
            out bool _fHasAddressingForDaliGroups,
            out bool _fHasAddressingForDaliSingleDevices);

        EnumDaliSystem GetDaliSystemFromModuleInstance(
            Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _mi);

        IDeviceParameterDaliSystem GetDaliSystem(
            EnumDaliSystem _eDaliSystem);
        #endregion
    }
}
