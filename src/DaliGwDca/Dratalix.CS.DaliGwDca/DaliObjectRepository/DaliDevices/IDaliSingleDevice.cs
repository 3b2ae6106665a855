using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// a dali single device container interface of a dali real device.
    /// name is parent name + instancenumber.
    /// loaded from database and from ets project.
    /// mostly used by manager only.
    /// </summary>
    public interface IDaliSingleDevice
        : IDaliVirtualDevice
    {
        #region property
            /// <summary>
            /// the devicetype which user has selected by requested function
            /// enumeration of device type: dimmer switch controlgear
            /// this will be exported to knxprod
            /// </summary>
            EnumDaliDeviceType DaliDeviceType { get; }

            /// <summary>
            /// the sub type of real device e.g. led driver which has no fade
            /// this will be exported to knxprod
            /// </summary>
            byte DaliSubType { get; }

            /// <summary>
            /// returns a assigned real device if exists
            /// </summary>
            IDaliRealDevice AssignedRealDevice { get; }
        #endregion

        #region method
            void AssignRealDevice(IDaliRealDevice _daliRealDevice);
            void DeAssignRealDevice();
        #endregion
    }
}
