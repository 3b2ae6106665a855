/*
 * Describes a mask version by name, numeric version and a raw descriptor byte array, with change
 * notification.
 */
namespace Dratalix.Knx.Ets.Sdk.MasterData;

using System.ComponentModel;

public interface IMaskVersion : IDomObject, INotifyPropertyChanged
{
    byte[] MgmtDescriptor01 { get; }

    string Name { get; }

    ushort Version { get; }
}
