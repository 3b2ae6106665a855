/*
 * Describes an item owned by a manufacturer, with a name, target path, version, time stamp, and
 * hidden and read-only flags.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System;

public interface IBaggage
{
    IManufacturer Parent { get; }
    string Name { get; }
    string TargetPath { get; }
    string Version { get; }
    DateTime TimeInfo { get; }
    bool Hidden { get; }

    [Obsolete]
    bool InstallOnImport { get; }

    [Obsolete]
    bool GroupAddress16BitEnabled { get; }

    bool ReadOnly { get; }

    string ToString();
}
