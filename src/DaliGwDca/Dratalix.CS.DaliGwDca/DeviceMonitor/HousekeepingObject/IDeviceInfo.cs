using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// generic interface of a device wich is member of collection in ideviceser class
    /// </summary>
    public interface IDeviceInfo
    {
        /// <summary>
        /// state of iscek1 edit control in ui, true = ischecked by user
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// IsSelected must set from program if comm error occurs
        /// </summary>
        bool Error { get; set; }

        /// <summary>
        /// housekeeping values
        /// </summary>
        byte[] HardwareType { get; set; }

        /// <summary>
        /// converts hardwaretype to Long (e.g. for searching)
        /// </summary>
        ulong HardwareTypeAsLong { get; }

        /// <summary>
        /// priority of bus queue for devices
        /// </summary>
        uint Priority { get; set; }

        /// <summary>
        /// all interface objects of device (don't change list content)
        /// </summary>
        List<IInterfaceObject> InterfaceObjects { get; }

        /// <summary>
        /// device comm state
        /// </summary>
        EnumDeviceState State { get; set; }
        #region interface object
            /// <summary>
            /// add device object info to interface object property
            /// change the capacity if necessary
            /// </summary>
            /// <param name="_interfaceObject"></param>
            void AddInterfaceObjectDevice(IInterfaceObjectDevice _interfaceObject);

            /// <summary>
            /// clear interface objects of device
            /// </summary>
            void ClearInterfaceObjects();

            /// <summary>
            /// get interfacobject with specific type
            /// </summary>
            /// <param name="_fncDoCancel">fnc do request if cancel the process</param>
            /// <returns>null if request cancel or not supported before</returns>
            IInterfaceObjectDevice GetInterfaceObjectDevice(Func<bool> _fncDoCancel);

            /// <summary>
            /// returns true if device has interface objects
            /// </summary>
            /// <returns></returns>
            bool HasInterfaceObjects();
        #endregion

        /// <summary>
        /// match device with input arguments
        /// </summary>
        /// <param name="_fnIsSelected"></param>
        /// <param name="_enStates"></param>
        /// <returns></returns>
        bool IsMatchDevice(bool? _fnIsSelected, EnumDeviceState? _enStates);
    }
}
