/*
 * Carries a colour temperature and a brightness byte for one command.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface ICommandParameterColourTempAndBrightness
    {
        // ushort: ColourTemp for DALIColourType.ColourTemperature
        ushort ColourTemp { get; }
        byte Brightness { get; }
    }
}
