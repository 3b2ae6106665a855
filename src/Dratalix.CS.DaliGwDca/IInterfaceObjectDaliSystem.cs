/*
 * Extends an interface object with the DALI system it belongs to, its search data and a UInt64
 * project device id, all get-only.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;
    using System.Runtime.CompilerServices;

    public interface IInterfaceObjectDaliSystem : IInterfaceObject
    {
        #region Properties

        EnumDaliSystem DaliSystem { get; }
        SearchDaliEvgsData SearchDaliEvgsData { get; }
        UInt64 ProjectDeviceId { get; }
        #endregion
    }
}
