/*
 * Exposes a host property descriptor read-only, forwarding each member on every read.
 */
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk.Network;

namespace Dratalix.Knx.Ets.Sdk.Network
{
    /// <summary> eXtensions API Adapter for a <c>PropertyDescriptor</c>.
    /// </summary>
    public class PropertyDescriptorAdapter : IPropertyDescriptor
    {
        public PropertyDescriptorAdapter(PropertyDescriptor _propertyDescriptor)
        {
            RawObject = _propertyDescriptor;
        }

        public PropertyDescriptor RawObject { get; }

        public byte PropertyId => RawObject.PropertyId;
        public ushort MaxElements => RawObject.MaxElements;
        public byte Access => RawObject.Access;
        public bool Writable => RawObject.Writable;
        /// <summary>
        /// The cast keeps the numeric value, mapping each host type to the PropType member with the
        /// same number.
        /// </summary>
        public PropType PropertyType => (PropType)RawObject.PropertyType;
    }
}
