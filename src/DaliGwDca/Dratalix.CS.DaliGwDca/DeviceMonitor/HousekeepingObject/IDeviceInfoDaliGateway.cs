using Dratalix.Knx.Ets.Sdk.Project;
using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// wraps class of interface dali gateway from object server
    /// and adds functionality
    /// </summary>
    public interface IDeviceInfoDaliGateway
        : IDeviceInfo
    {
        #region methods (calls housekeeping object)
            void AddInterfaceObjectDaliSystem(IInterfaceObjectDaliSystem _interfaceObject);

            IInterfaceObjectDaliSystem GetInterfaceObjectDaliSystem(EnumDaliSystem _eDaliSystem, Func<bool> _fncDoCancel);
        #endregion
    }
}
