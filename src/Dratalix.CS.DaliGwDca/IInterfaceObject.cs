/*
 * Common data of an interface object: a Byte index, a name, a load state and a UInt16 version, all
 * settable.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;
    using System.Runtime.CompilerServices;

    public interface IInterfaceObject
    {
        #region Properties

        Byte ObjectIndex { get; set; }
        String ObjectName { get; set; }
        EnumbLoadState LoadState { get; set; }
        UInt16 Version { get; set; }
        #endregion
    }
}
