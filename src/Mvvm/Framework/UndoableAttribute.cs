using System;

namespace Mvvm.Framework
{
    //! Marks a property whose changes a transaction covers.
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UndoableAttribute : Attribute
    {
    }
}
