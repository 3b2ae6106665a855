namespace Dratalix.CS.DaliGwDca
{
    public interface ICommandParameterColourAndBrightness
    {
        // uint: Colour for DaliColourType.Rgb and DaliColourType.Rgbw
        uint Colour { get; }
        byte Brightness { get; }
    }
}
