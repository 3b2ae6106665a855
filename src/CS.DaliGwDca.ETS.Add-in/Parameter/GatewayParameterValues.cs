using Dratalix.Knx.Ets.Sdk.Database.ModuleTypes;

namespace Dratalix.CS.DaliGwDca
{
    //! Value of the parameter 'DALI system configuration' (200001, see EnumDaliSystemConfiguration).
    public class DaliSystemConfigurationParameter : IEnumParameterValue { }

    //! Value of the parameter 'group error state' of a DALI system (200003, 200004).
    public class DaliSystemGroupErrorStateParameter : ParameterBoolValue { }

    //! Value of the parameter 'global group error state' (200002).
    public class GlobalGroupErrorStateParameter : ParameterBoolValue { }
}
