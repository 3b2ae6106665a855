/*
 * Adapts the host's product, its hardware and that hardware's manufacturer, linked upward: a
 * product's Parent is its hardware and the hardware's Parent is its manufacturer, each read
 * building a new adapter or giving null when the host has no parent. Besides these links, only the
 * product's text and order number and the manufacturer's name and ID are forwarded; every other
 * member throws NotSupportedException on read.
 */
using System;
using System.Globalization;
using Dratalix.Knx.Ets.Sdk.eXtensions;

namespace Dratalix.Knx.Ets.Sdk.Product
{
    /// <summary> eXtensions Product API Adapter for a <c>Product</c>.
    /// Members the DCA does not use are not passed on.
    /// </summary>
    public class ProductAdapter : IProduct
    {
        /// <summary>
        /// Unlike the other two, this adapter has no DomObjectAdapter base, so it offers no Id or
        /// Root and accepts a null product, which then fails on the first member read.
        /// </summary>
        public ProductAdapter(global::Knx.Ets.Sdk.Product.Product _product)
        {
            RawObject = _product;
        }

        public global::Knx.Ets.Sdk.Product.Product RawObject { get; }

        public IHardware Parent => RawObject.Parent == null ? null : new HardwareAdapter(RawObject.Parent);
        public string Text => RawObject.Text;
        public string OrderNumber => RawObject.OrderNumber;
        public bool IsRailMounted => throw new NotSupportedException();
        public float WidthInMillimeter => throw new NotSupportedException();
        public string VisibleDescription => throw new NotSupportedException();
        public CultureInfo DefaultLanguage => throw new NotSupportedException();
        public ushort NonRegRelevantDataVersion => throw new NotSupportedException();
    }

    /// <summary> eXtensions Product API Adapter for a <c>Hardware</c>.
    /// Members the DCA does not use are not passed on.
    /// </summary>
    public class HardwareAdapter : DomObjectAdapter, IHardware
    {
        /// <summary>
        /// The base constructor rejects a null hardware object, so Parent can read RawObject
        /// without a check.
        /// </summary>
        public HardwareAdapter(global::Knx.Ets.Sdk.Product.Hardware _hardware) : base(_hardware)
        {
            RawObject = _hardware;
        }

        public global::Knx.Ets.Sdk.Product.Hardware RawObject { get; }

        public IManufacturer Parent => RawObject.Parent == null ? null : new ManufacturerAdapter(RawObject.Parent);
        public bool IsIpEnabled => throw new NotSupportedException();
        public ushort NonRegRelevantDataVersion => throw new NotSupportedException();
        public bool NoDownloadWithoutPlugIn => throw new NotSupportedException();
        public bool IsPowerSupply => throw new NotSupportedException();
        public bool IsPowerLineSignalFilter => throw new NotSupportedException();
        public bool RuntimeUnidirectional => throw new NotSupportedException();
        public bool IsRFRetransmitter => throw new NotSupportedException();
        public bool IsPowerLineRepeater => throw new NotSupportedException();
        public ushort VersionNumber => throw new NotSupportedException();
        public bool IsCoupler => throw new NotSupportedException();
        public bool IsChoke => throw new NotSupportedException();
        public bool IsCable => throw new NotSupportedException();
        public bool IsAccessory => throw new NotSupportedException();
        public bool HasIndividualAddress => throw new NotSupportedException();
        public bool HasApplicationProgram2 => throw new NotSupportedException();
        public bool HasApplicationProgram => throw new NotSupportedException();
        public float BusCurrent => throw new NotSupportedException();
        /// <summary>
        /// Name and serial number also throw, so through this adapter a hardware object can be
        /// identified only by the Id from the base.
        /// </summary>
        public string Name => throw new NotSupportedException();
        public string SerialNumber => throw new NotSupportedException();
    }

    /// <summary> eXtensions Product API Adapter for a <c>Manufacturer</c>.
    /// </summary>
    public class ManufacturerAdapter : DomObjectAdapter, IManufacturer
    {
        public ManufacturerAdapter(global::Knx.Ets.Sdk.Product.Manufacturer _manufacturer) : base(_manufacturer)
        {
            RawObject = _manufacturer;
        }

        public global::Knx.Ets.Sdk.Product.Manufacturer RawObject { get; }

        public string Name => RawObject.Name;
        /// <summary>
        /// Read from the host on each access, not cached.
        /// </summary>
        public ushort KnxManufacturerId => RawObject.KnxManufacturerId;
        /// <summary>
        /// These throw on read; Name, KnxManufacturerId and the base's Id and Root are the usable
        /// members.
        /// </summary>
        public CultureInfo DefaultLanguage => throw new NotSupportedException();
        public string OrderNumberFormattingScript => throw new NotSupportedException();
    }
}
