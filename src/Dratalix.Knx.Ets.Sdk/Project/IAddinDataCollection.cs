namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

/// <summary>
/// Represents a collection of data sets associated with an add-in.
/// </summary>
public interface IAddinDataCollection : IEnumerable<IAddinData>
{
    /// <summary>
    /// Gets <see cref="IAddinData"/> at a given index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to get.</param>
    /// <returns>The <see cref="IAddinData"/> element at given index.</returns>
    IAddinData this[int index] { get; }

    /// <summary>
    /// Gets <see cref="IAddinData"/> with a given name.
    /// </summary>
    /// <param name="name">The name of the element to get.</param>
    /// <returns>The <see cref="IAddinData"/> element with the given name.</returns>
    IAddinData this[string name] { get; }

    /// <summary>
    /// Gets the <see cref="IProject"/> that this collection belongs to.
    /// </summary>
    IProject Parent { get; }

    /// <summary>
    /// Adds a <see cref="IAddinData"/> element to the collection.
    /// </summary>
    /// <param name="name">Data set name.</param>
    /// <param name="data">Data set assinged to the parent add-in.</param>
    /// <returns>The added <see cref="IAddinData"/> object.</returns>
    IAddinData Add(string name, byte[] data);

    /// <summary>
    /// Deletes a <see cref="IAddinData"/> element from the collection.
    /// </summary>
    /// <param name="addinData">Add-in data element to remove from the collection.</param>
    void Delete(IAddinData addinData);
}
