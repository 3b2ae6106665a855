/*
 * Describes a medium type by name, number and display text, and whether it supports a domain
 * address and the length of that address.
 */
namespace Dratalix.Knx.Ets.Sdk.MasterData;

using System.ComponentModel;

public interface IMediumType : IDomObject, INotifyPropertyChanged
{
    short DomainAddressLength { get; }

    string Name { get; }

    uint Number { get; }

    bool SupportsDomainAddress { get; }

    string Text { get; }
}
