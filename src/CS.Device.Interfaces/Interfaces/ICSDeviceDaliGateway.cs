/*
 * Narrows ICSDevice to a DALI gateway, hiding Info with a gateway-specific type and adding
 * interface-object access per DALI system.
 */
using Dratalix.Knx.Ets.Sdk.Project;
using System;

namespace Dratalix.CS.DaliGwDca
{
    public interface ICSDeviceDaliGateway : ICSDevice, IComparable<ICSDevice>
    {
        new IDeviceInfoDaliGateway Info { get; }

        IInterfaceObjectDaliSystem GetInterfaceObjectDaliSystem(EnumDaliSystem _eDaliSystem, Func<bool> _fncDoCancel);
    }
}
