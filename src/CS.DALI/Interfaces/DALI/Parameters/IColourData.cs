/*
 * A colour exposed both as separate channel bytes and as one packed uint.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IColourData
    {
        EnumColourType ColourType { get; }
        byte R { get; }
        byte G { get; }
        byte B { get; }
        byte W { get; }
        uint ColorValue { get; }
    }
}
