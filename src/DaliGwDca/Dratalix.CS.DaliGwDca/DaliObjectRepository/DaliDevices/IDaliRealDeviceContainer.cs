using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// realdevicecontainer interface of containers from database and etsproject.
    /// mostly used by manager only.
    /// </summary>
    public interface IDaliRealDeviceContainer
        : IDaliVirtualDevice
    {
        /// <summary>
        /// the assigned name of container.
        /// synonym for base interface name
        /// </summary>
        string AssignedName { get; set; }

        /// <summary>
        /// reference to daligroup
        /// </summary>
        IDaliGroup DaliGroup { get; }

        /// <summary>
        /// reference to dalirealdevice
        /// </summary>
        IDaliRealDevice DaliRealDevice { get; }

        /// <summary>
        /// assign a daliRealDevice to container
        /// </summary>
        /// <param name="_daliRealDevice"></param>
        void AssignRealDevice(IDaliRealDevice _daliRealDevice);

        /// <summary>
        /// deassign the real device from container
        /// </summary>
        void DeAssignRealDevice();
    }
}
