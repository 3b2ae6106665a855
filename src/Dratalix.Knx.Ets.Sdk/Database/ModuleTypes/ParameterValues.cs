namespace Dratalix.Knx.Ets.Sdk.Database.ModuleTypes;

/// <summary>
/// The value of a parameter, typed after its parameter type.
/// </summary>
public interface IParameterTypeValue
{
}

/// <summary>
/// The value of an enumeration (restriction) parameter.
/// </summary>
public interface IEnumParameterValue : IParameterTypeValue
{
}

/// <summary>
/// Marker classes without members. None of them implements IEnumParameterValue.
/// </summary>
public class ParameterBoolValue : IParameterTypeValue { }
public class ParameterByteValue : IParameterTypeValue { }
public class ParameterUInt16Value : IParameterTypeValue { }
public class ParameterUInt32Value : IParameterTypeValue { }
public class ParameterUInt64Value : IParameterTypeValue { }
public class ParameterTextValue : IParameterTypeValue { }
public class ParameterGuidValue : IParameterTypeValue { }

