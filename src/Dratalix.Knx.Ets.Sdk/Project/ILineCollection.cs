namespace Dratalix.Knx.Ets.Sdk.Project;

using MasterData;
using System.Collections.Generic;

/// <summary>
/// Add returns a sequence even for a single line. A bare Add(null) is ambiguous between the string
/// and IMediumType overloads, so cast the null.
/// </summary>
public interface ILineCollection : IEnumerable<ILine>
{
    ushort MaximumAllowedLines { get; }
    IArea Parent { get; }

    /// <summary>
    /// Adds specified number of new lines to the collection.
    /// </summary>
    /// <param name="name">The name of the lines.</param>
    /// <param name="count">The number of lines to be added.</param>
    /// <param name="mediumType">When <c>null</c> the value from settings is used.</param>
    IEnumerable<ILine> Add(string name, ushort count, IMediumType mediumType = null);

    /// <summary>
    /// Adds a new line to the collection.
    /// </summary>
    /// <param name="name">The name of the line.</param>
    /// <param name="mediumType">When <c>null</c> the value from settings is used.</param>
    IEnumerable<ILine> Add(string name, IMediumType mediumType = null);

    /// <summary>
    /// Adds a new line to the collection and assigns a unique name.
    /// </summary>
    /// <param name="mediumType">When <c>null</c> the value from settings is used.</param>
    IEnumerable<ILine> Add(IMediumType mediumType = null);

    /// <summary>
    /// copyCount is a ushort, so one call accepts at most 65535.
    /// </summary>
    IEnumerable<ILine> Copy(IEnumerable<ILine> sourceLines, ushort copyCount);

    void Delete(ILine line);

    void Delete(IEnumerable<ILine> lines);
}
