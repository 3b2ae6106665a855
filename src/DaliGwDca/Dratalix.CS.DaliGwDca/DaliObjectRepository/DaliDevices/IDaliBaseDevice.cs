using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// base interface for dali real device, single device, group
    /// </summary>
    public interface IDaliBaseDevice
        : IModifyableTransaction, System.IComparable<IDaliBaseDevice>, IIsSelected
    {
    }
}
