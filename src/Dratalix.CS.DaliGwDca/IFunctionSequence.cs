/*
 * Extends a function call with the device management connection it uses, plus active, cancelled
 * and polling flags. The cancelled and polling flags can also be set. It adds Disconnect and a
 * method that monitors until polling is inactive.
 */
namespace Dratalix.CS.DaliGwDca
{
    using Dratalix.Knx.Ets.Sdk.Network;

    using System;

    public interface IFunctionSequence : IFunctionCall
    {
        #region Properties

        IDeviceManagement ConnectedDevMgmnt { get; }
        Boolean IsActive { get; }
        Boolean IsCanceled { get; set; }
        Boolean IsPollingActive { get; set; }
        #endregion

        #region Methods

        void Disconnect();
        void MonitorUntilPollingIsInactive();
        #endregion
    }
}
