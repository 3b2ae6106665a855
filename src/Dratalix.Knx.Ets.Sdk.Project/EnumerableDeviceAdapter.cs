using System.Collections;
using System.Collections.Generic;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary>
    /// An adapter for an enumerable sequence of <see cref="global::Knx.Ets.Sdk.Project.Device">Device</see> objects.
    /// </summary>
    public class EnumerableDeviceAdapter :
        IEnumerable<IDevice>
    {
        /// <summary>
        /// The source sequence is held by reference and not copied, so later changes to it show in
        /// every enumeration.
        /// </summary>
        private IEnumerable<global::Knx.Ets.Sdk.Project.Device> m_devices;

        /// <summary> Initializes a new instance of the <see cref="EnumerableDeviceAdapter"/> class.
        /// </summary>
        /// <param name="_devices">The raw <see cref="global::Knx.Ets.Sdk.Project.Device"/> object set.</param>
        public EnumerableDeviceAdapter(IEnumerable<global::Knx.Ets.Sdk.Project.Device> _devices)
        {
            // A null source is accepted here and only fails once GetEnumerator runs.
            m_devices = _devices;
        }

        /// <summary>
        /// Gets the raw <see cref="IEnumerable&lt;T&gt;"/> object.
        /// </summary>
        public IEnumerable<global::Knx.Ets.Sdk.Project.Device> RawObject => m_devices;


        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;">IEnumerator&lt;T&gt;</see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Knx.Ets.Sdk.Project.IDevice> GetEnumerator()
        {
            // Lazy: the source is enumerated again on every pass, so a one-shot sequence yields
            // its devices only once.
            IEnumerator<global::Knx.Ets.Sdk.Project.Device> devicesEnumerator = m_devices.GetEnumerator();
            while (devicesEnumerator.MoveNext())
            {
                // Wrapped without a null check, so this sequence never yields null.
                yield return new DeviceAdapter(devicesEnumerator.Current);
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;">IEnumerator&lt;T&gt;</see> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Delegates so both enumeration paths wrap elements identically.
            return GetEnumerator();
        }
    }
}
