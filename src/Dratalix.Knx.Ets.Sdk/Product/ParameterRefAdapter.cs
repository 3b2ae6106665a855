/*
 * Adapts the host's parameter references, parameters and parameter types, choosing the adapter
 * class from the host object's runtime type. Navigation runs from a reference to its Parameter
 * through ParameterAdapter.Create, then to ParameterType through ParameterTypeAdapter.Create, and
 * for a restriction type on to its enumerations, each step building fresh adapters around host
 * objects. Members not forwarded throw NotSupportedException on read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.eXtensions;
using Host = global::Knx.Ets.Sdk.Product;

namespace Dratalix.Knx.Ets.Sdk.Product
{
    /// <summary> eXtensions Product API Adapter for a <c>ParameterRef</c>.
    /// Members the DCA does not use are not passed on.
    /// </summary>
    public class ParameterRefAdapter : DomObjectAdapter, IParameterRef
    {
        public ParameterRefAdapter(Host.ParameterRef _parameterRef) : base(_parameterRef)
        {
            RawObject = _parameterRef;
        }

        public Host.ParameterRef RawObject { get; }

        public string Name => RawObject.Name;
        public string Tag => RawObject.Tag;
        public object DefaultValue => RawObject.DefaultValue;
        /// <summary>
        /// Null when the reference has no parameter; a property parameter comes back as
        /// PropertyParameterAdapter, so callers can test for IPropertyParameter.
        /// </summary>
        public IParameter Parameter => ParameterAdapter.Create(RawObject.Parameter);
        public string Text => RawObject.Text;
        public object Value => RawObject.DefaultValue;
        public string SuffixText => throw new NotSupportedException();
        public int DisplayOrder => throw new NotSupportedException();
        public Access Access => throw new NotSupportedException();
        public bool CustomerAdjustable => throw new NotSupportedException();
    }

    /// <summary> eXtensions Product API Adapter for a <c>Parameter</c>.
    /// </summary>
    public class ParameterAdapter : DomObjectAdapter, IParameter
    {
        /// <summary>
        /// Protected, so outside this hierarchy adapters come only from Create, which picks
        /// PropertyParameterAdapter for property parameters.
        /// </summary>
        protected ParameterAdapter(Host.Parameter _parameter) : base(_parameter)
        {
            RawObject = _parameter;
        }

        //! Adapts a parameter as the kind of parameter it is.
        public static IParameter Create(Host.Parameter _parameter)
        {
            // Null passes through as null instead of reaching the base constructor, which would
            // throw ArgumentNullException.
            if (_parameter == null)
                return null;
            // Checked before the general case; otherwise a PropertyParameter would be wrapped as a
            // plain ParameterAdapter and lose ObjectIndex and PropertyId.
            if (_parameter is Host.PropertyParameter propertyParameter)
                return new PropertyParameterAdapter(propertyParameter);
            return new ParameterAdapter(_parameter);
        }

        public Host.Parameter RawObject { get; }

        public string Name => RawObject.Name;
        public string Text => RawObject.Text;
        /// <summary>
        /// A new type adapter per read; Create decides the adapter class and what an unknown kind
        /// does.
        /// </summary>
        public IParameterType ParameterType => ParameterTypeAdapter.Create(RawObject.ParameterType);
        public bool LegacyPatchAlways => throw new NotSupportedException();
        public string SuffixText => throw new NotSupportedException();
        public Access Access => throw new NotSupportedException();
        public object Value => throw new NotSupportedException();
    }

    /// <summary> eXtensions Product API Adapter for a parameter held in a property of an interface object.
    /// </summary>
    public class PropertyParameterAdapter : ParameterAdapter, IPropertyParameter
    {
        /// <summary>
        /// Same host object as the base's RawObject, kept with its narrower type so the property
        /// members read without a cast.
        /// </summary>
        private readonly Host.PropertyParameter m_propertyParameter;

        public PropertyParameterAdapter(Host.PropertyParameter _propertyParameter) : base(_propertyParameter)
        {
            m_propertyParameter = _propertyParameter;
        }

        public byte? ObjectIndex => m_propertyParameter.ObjectIndex;
        public byte PropertyId => m_propertyParameter.PropertyId;
        public uint PropertyOffset => throw new NotSupportedException();
        public byte PropertyBitOffset => throw new NotSupportedException();
        public ushort? ObjectType => throw new NotSupportedException();
        public byte Occurrence => throw new NotSupportedException();
    }

    /// <summary> eXtensions Product API Adapter base for the parameter types.
    /// </summary>
    public class ParameterTypeAdapter : DomObjectAdapter, IParameterType
    {
        /// <summary>
        /// The base runs first and throws ArgumentNullException for null, so reading Name here
        /// cannot hit a null type; Name is copied once, so a later change on the host type does not
        /// show here.
        /// </summary>
        protected ParameterTypeAdapter(Host.ParameterType _parameterType) : base(_parameterType)
        {
            Name = _parameterType.Name;
        }

        //! Adapts a parameter type as the kind of type it is.
        public static IParameterType Create(Host.ParameterType _parameterType)
        {
            // Cases are tried in order and the first match wins, so a host type that is an
            // instance of more than one listed class gets the adapter of the earliest case; null
            // returns null at the first case.
            switch (_parameterType)
            {
                case null: return null;
                case Host.ParameterTypeNumber number: return new ParameterTypeNumberAdapter(number);
                case Host.ParameterTypeRestriction restriction: return new ParameterTypeRestrictionAdapter(restriction);
                case Host.ParameterTypeText text: return new ParameterTypeTextAdapter(text);
                case Host.ParameterTypeRaw raw: return new ParameterTypeRawAdapter(raw);
                case Host.ParameterTypeNone none: return new ParameterTypeNoneAdapter(none);
                // Any other kind fails with NotSupportedException whose message is the host class
                // name, instead of falling back to a base adapter.
                default: throw new NotSupportedException(_parameterType.GetType().Name);
            }
        }

        public string Name { get; }
        public string Plugin => throw new NotSupportedException();
        public string InternalDescription => throw new NotSupportedException();
    }

    public class ParameterTypeNoneAdapter : ParameterTypeAdapter, IParameterTypeNone
    {
        public ParameterTypeNoneAdapter(Host.ParameterTypeNone _parameterType) : base(_parameterType) { }
    }

    public class ParameterTypeNumberAdapter : ParameterTypeAdapter, IParameterTypeNumber
    {
        private readonly Host.ParameterTypeNumber m_type;

        public ParameterTypeNumberAdapter(Host.ParameterTypeNumber _parameterType) : base(_parameterType)
        {
            m_type = _parameterType;
        }

        public long Increment => throw new NotSupportedException();
        public long MaxInclusive => m_type.MaxInclusive;
        public long MinInclusive => m_type.MinInclusive;
        public long SizeInBit => m_type.SizeInBit;
        /// <summary>
        /// The cast keeps the numeric value, so NumberTypes must use the host's numbers for the
        /// same kinds.
        /// </summary>
        public NumberTypes NumberType => (NumberTypes)m_type.NumberType;
    }

    public class ParameterTypeTextAdapter : ParameterTypeAdapter, IParameterTypeText
    {
        private readonly Host.ParameterTypeText m_type;

        public ParameterTypeTextAdapter(Host.ParameterTypeText _parameterType) : base(_parameterType)
        {
            m_type = _parameterType;
        }

        public string Pattern => throw new NotSupportedException();
        public long SizeInBit => m_type.SizeInBit;
    }

    public class ParameterTypeRawAdapter : ParameterTypeAdapter, IParameterTypeRaw
    {
        private readonly Host.ParameterTypeRaw m_type;

        public ParameterTypeRawAdapter(Host.ParameterTypeRaw _parameterType) : base(_parameterType)
        {
            m_type = _parameterType;
        }

        public uint MaxSize => m_type.MaxSize;
    }

    public class ParameterTypeRestrictionAdapter : ParameterTypeAdapter, IParameterTypeRestriction
    {
        public ParameterTypeRestrictionAdapter(Host.ParameterTypeRestriction _parameterType) : base(_parameterType)
        {
            RawObject = _parameterType;
        }

        public Host.ParameterTypeRestriction RawObject { get; }

        /// <summary>
        /// A new collection adapter per read; it holds this adapter as parent and re-reads the host
        /// enumerations each time it is enumerated.
        /// </summary>
        public ITypeRestrictionEnumerationCollection Enumerations => new TypeRestrictionEnumerationCollectionAdapter(this);
        public long SizeInBit => RawObject.SizeInBit;
        public BaseTypes BaseType => (BaseTypes)RawObject.BaseType;
    }

    /// <summary>
    /// Read-only view of a restriction type's enumerations that keeps no list: each enumeration and
    /// each index read walks the host collection anew.
    /// </summary>
    public class TypeRestrictionEnumerationCollectionAdapter : ITypeRestrictionEnumerationCollection
    {
        public TypeRestrictionEnumerationCollectionAdapter(ParameterTypeRestrictionAdapter _parent)
        {
            Parent = _parent;
        }

        /// <summary>
        /// Always a ParameterTypeRestrictionAdapter, as the constructor's parameter type requires,
        /// which lets GetEnumerator cast it to reach the host enumerations.
        /// </summary>
        public IParameterTypeRestriction Parent { get; }

        /// <summary>
        /// Walks the sequence up to the index, so each access costs index + 1 items, and an index
        /// that is negative or not below the count gives null instead of throwing; with three
        /// enumerations, index 3 yields null.
        /// </summary>
        public ITypeRestrictionEnumeration this[int index] => this.ElementAtOrDefault(index);

        public IEnumerator<ITypeRestrictionEnumeration> GetEnumerator()
        {
            // Each item is wrapped in a new adapter that receives the same parent, so the
            // enumerations point back to the restriction adapter that listed them.
            return ((ParameterTypeRestrictionAdapter)Parent).RawObject.Enumerations
                .Select(e => (ITypeRestrictionEnumeration)new TypeRestrictionEnumerationAdapter(e, Parent)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TypeRestrictionEnumerationAdapter : DomObjectAdapter, ITypeRestrictionEnumeration
    {
        private readonly Host.TypeRestrictionEnumeration m_enumeration;

        /// <summary>
        /// Parent is passed in rather than derived from the host enumeration, so it is whatever
        /// adapter the caller supplies.
        /// </summary>
        public TypeRestrictionEnumerationAdapter(Host.TypeRestrictionEnumeration _enumeration, IParameterTypeRestriction _parent) : base(_enumeration)
        {
            m_enumeration = _enumeration;
            Parent = _parent;
        }

        public uint Value => m_enumeration.Value;
        public IParameterTypeRestriction Parent { get; }
        public int DisplayOrder => throw new NotSupportedException();
        public byte[] BinaryValue => m_enumeration.BinaryValue;
        public string Text => m_enumeration.Text;
    }
}
