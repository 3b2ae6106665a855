// Stand-in for the ETS SDK (Knx.Ets.Sdk.Product, Knx.Ets.Sdk.MasterData, Knx.Ets.Common.Types.Enums):
// the product data of the catalogue that a project device is made from. ETS is the host and is not here.
using System.Collections.Generic;
using System.Linq;
using Knx.Ets.Common.Types.Enums;
using Knx.Ets.Sdk.MasterData;

namespace Knx.Ets.Common.Types.Enums
{
    public enum NumberTypes
    {
        SignedInt,
        UnsignedInt
    }

    public enum BaseTypes
    {
        Value,
        BinaryValue
    }
}

namespace Knx.Ets.Sdk.MasterData
{
    public class MaskVersion : DomObject
    {
        public MaskVersion(string _sId, string _sName, ushort _nVersion) : base(_sId)
        {
            Name = _sName;
            Version = _nVersion;
        }

        public string Name { get; }
        public ushort Version { get; }
    }

    public class MediumType : DomObject
    {
        public static MediumType TP { get; } = new MediumType("MT-0", "TP", 0, "Twisted Pair", 0);

        public MediumType(string _sId, string _sName, uint _nNumber, string _sText, short _nDomainAddressLength) : base(_sId)
        {
            Name = _sName;
            Number = _nNumber;
            Text = _sText;
            DomainAddressLength = _nDomainAddressLength;
        }

        public string Name { get; }
        public uint Number { get; }
        public string Text { get; }
        public short DomainAddressLength { get; }
        public bool SupportsDomainAddress => DomainAddressLength > 0;
    }
}

namespace Knx.Ets.Sdk.Product
{
    public class Manufacturer : DomObject
    {
        public Manufacturer(string _sId, string _sName, ushort _nKnxManufacturerId) : base(_sId)
        {
            Name = _sName;
            KnxManufacturerId = _nKnxManufacturerId;
        }

        public string Name { get; }
        public ushort KnxManufacturerId { get; }
    }

    public class Hardware : DomObject
    {
        public Hardware(string _sId, Manufacturer _manufacturer) : base(_sId)
        {
            Parent = _manufacturer;
        }

        public Manufacturer Parent { get; }
    }

    public class Product : DomObject
    {
        public Product(string _sId, Hardware _hardware, Hardware2Program _hardware2Program) : base(_sId)
        {
            Parent = _hardware;
            Hardware2Program = _hardware2Program;
        }

        public Hardware Parent { get; }
        public Hardware2Program Hardware2Program { get; }
        public string Text { get; set; }
        public string OrderNumber { get; set; }
    }

    public class Hardware2Program : DomObject
    {
        public Hardware2Program(string _sId, ApplicationProgram _applicationProgram) : base(_sId)
        {
            ApplicationProgram = _applicationProgram;
        }

        public ApplicationProgram ApplicationProgram { get; }
    }

    public class ApplicationProgram : DomObject
    {
        public ApplicationProgram(string _sId, Manufacturer _manufacturer, MaskVersion _maskVersion) : base(_sId)
        {
            Manufacturer = _manufacturer;
            MaskVersion = _maskVersion;
        }

        public Manufacturer Manufacturer { get; }
        public MaskVersion MaskVersion { get; }
        public ushort ApplicationNumber { get; set; }
        public byte ApplicationVersion { get; set; }
        public string Fingerprint { get; set; }
        public List<byte> ReplacesVersions { get; } = new List<byte>();
        public bool SupportsExtendedMemoryServices { get; set; }

        //! The parameters of the device itself.
        public List<ParameterRef> ParameterRefs { get; } = new List<ParameterRef>();

        //! The modules that each device of this application holds one instance of.
        public List<ModuleDefinition> Modules { get; } = new List<ModuleDefinition>();

        //! The hardware type that the property parameter (object 0, property 78) gives by default; null: none.
        public byte[] HardwareType
        {
            get
            {
                ParameterRef parameterRef = ParameterRefs.FirstOrDefault(p => p.Parameter is PropertyParameter pp && pp.ObjectIndex == 0 && pp.PropertyId == 78);
                ParameterTypeRestriction restriction = parameterRef?.Parameter.ParameterType as ParameterTypeRestriction;
                return restriction?.Enumerations.FirstOrDefault(e => Equals(e.Value, parameterRef.DefaultValue))?.BinaryValue;
            }
        }
    }

    //! A module of an application program: its parameters, instantiated once per module instance.
    public class ModuleDefinition
    {
        public ModuleDefinition(string _sId, string _sSubModuleId = null)
        {
            Id = _sId;
            SubModuleId = _sSubModuleId;
        }

        public string Id { get; }
        public string SubModuleId { get; }
        public List<ParameterRef> ParameterRefs { get; } = new List<ParameterRef>();
    }

    public class ParameterRef : DomObject
    {
        public ParameterRef(string _sId, Parameter _parameter, string _sTag, object _defaultValue) : base(_sId)
        {
            Parameter = _parameter;
            Tag = _sTag;
            DefaultValue = _parameter.ParameterType.ToValue(_defaultValue);
        }

        public Parameter Parameter { get; }
        public string Name => Parameter.Name;
        public string Text => Parameter.Text;
        public string Tag { get; }
        public object DefaultValue { get; }
    }

    public class Parameter : DomObject
    {
        public Parameter(string _sId, string _sName, ParameterType _parameterType) : base(_sId)
        {
            Name = _sName;
            ParameterType = _parameterType;
        }

        public string Name { get; }
        public string Text { get; set; }
        public ParameterType ParameterType { get; }
    }

    //! A parameter whose value lives in a property of an interface object of the device.
    public class PropertyParameter : Parameter
    {
        public PropertyParameter(string _sId, string _sName, ParameterType _parameterType, byte _nObjectIndex, byte _nPropertyId)
            : base(_sId, _sName, _parameterType)
        {
            ObjectIndex = _nObjectIndex;
            PropertyId = _nPropertyId;
        }

        public byte? ObjectIndex { get; }
        public byte PropertyId { get; }
    }

    public abstract class ParameterType : DomObject
    {
        protected ParameterType(string _sId) : base(_sId) { }

        public string Name => Id;

        //! A value in the form ETS holds it for this type.
        internal virtual object ToValue(object _value) => _value;
    }

    public class ParameterTypeNone : ParameterType
    {
        public ParameterTypeNone(string _sId) : base(_sId) { }
    }

    public class ParameterTypeNumber : ParameterType
    {
        public ParameterTypeNumber(string _sId, NumberTypes _eNumberType, long _nSizeInBit, long _nMinInclusive, long _nMaxInclusive) : base(_sId)
        {
            NumberType = _eNumberType;
            SizeInBit = _nSizeInBit;
            MinInclusive = _nMinInclusive;
            MaxInclusive = _nMaxInclusive;
        }

        public NumberTypes NumberType { get; }
        public long SizeInBit { get; }
        public long MinInclusive { get; }
        public long MaxInclusive { get; }

        //! ETS holds a number as a long, whatever integer type it is given.
        internal override object ToValue(object _value) => _value == null ? null : (object)System.Convert.ToInt64(_value);
    }

    public class ParameterTypeText : ParameterType
    {
        public ParameterTypeText(string _sId, long _nSizeInBit) : base(_sId)
        {
            SizeInBit = _nSizeInBit;
        }

        public long SizeInBit { get; }
    }

    public class ParameterTypeRaw : ParameterType
    {
        public ParameterTypeRaw(string _sId, uint _nMaxSize) : base(_sId)
        {
            MaxSize = _nMaxSize;
        }

        public uint MaxSize { get; }
    }

    public class ParameterTypeRestriction : ParameterType
    {
        public ParameterTypeRestriction(string _sId, BaseTypes _eBaseType, long _nSizeInBit) : base(_sId)
        {
            BaseType = _eBaseType;
            SizeInBit = _nSizeInBit;
        }

        public BaseTypes BaseType { get; }
        public long SizeInBit { get; }
        public List<TypeRestrictionEnumeration> Enumerations { get; } = new List<TypeRestrictionEnumeration>();
    }

    public class TypeRestrictionEnumeration : DomObject
    {
        public TypeRestrictionEnumeration(ParameterTypeRestriction _parent, uint _nValue, string _sText, byte[] _baBinaryValue = null)
            : base(_parent.Id + "-" + _nValue)
        {
            Parent = _parent;
            Value = _nValue;
            Text = _sText;
            BinaryValue = _baBinaryValue;
        }

        public ParameterTypeRestriction Parent { get; }
        public uint Value { get; }
        public string Text { get; }
        public byte[] BinaryValue { get; }
    }
}
