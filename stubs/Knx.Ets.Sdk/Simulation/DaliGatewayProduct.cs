// Stand-in for the ETS catalogue entry of the DALNORIO KNX DALI-2 gateway (product data that ETS imports
// from the maker's product file). It holds what the DCA looks up: the application's parameters with their
// tags (parameter ids), types and defaults, its module instances and the hardware type property parameter.
//
// Parameter ids: the DCA's constants (DbConst) name the ids of DALI system 1 and of the first group, device
// or scene; system s adds (s - 1) * 30000 (DbConst.nPARA_ID_SYSTEM_OFFSET), instance n adds (n - 1) * 100
// (DbConst.nPARA_ID_OFFSET). The device holds the global parameters and one module instance for each DALI
// system, group, single device, real device and scene; the channel parameters of the group and single device
// modules carry "xx" in their tag (the same tag in every module instance). Single device n drives EVG n by default.
//
// Ids as ETS gives them: every parameter and parameter ref id starts with the application id (M-008E_A-01CF-10-0001,
// with number, version and fingerprint); a module is "<application>_MD-<kind>_M-<DALI system>" and ETS numbers its
// instances in the device (MI-n: group, device or scene n).
using System;
using System.Linq;
using Knx.Ets.Common.Types.Enums;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Project;

namespace Knx.Ets.Sdk.Simulation
{
    public static class DaliGatewayProduct
    {
        public const ushort nMANUFACTURER_ID = 0x008E;
        public const uint nDALI_SYSTEMS = 2;
        public const uint nGROUPS = 32;
        public const uint nDEVICES = 64;
        public const uint nSCENES = 16;
        private const string sAPPLICATION_ID = "M-008E_A-01CF-10-0001";

        //! The hardware type the gateway answers at object 0 / property 78.
        public static readonly byte[] HardwareType = { 0x00, 0x00, 0x00, 0x8E, 0x01, 0xCF };

        private static readonly ParameterTypeNumber s_ptUInt8 = new ParameterTypeNumber("PT-UInt8", NumberTypes.UnsignedInt, 8, 0, 255);
        private static readonly ParameterTypeNumber s_ptUInt32 = new ParameterTypeNumber("PT-UInt32", NumberTypes.UnsignedInt, 32, 0, uint.MaxValue);
        private static readonly ParameterTypeText s_ptText = new ParameterTypeText("PT-Text40", 40 * 8);

        //! Creates the product with its application program.
        public static Product.Product Create()
        {
            Manufacturer manufacturer = new Manufacturer("M-008E", "DALNORIO", nMANUFACTURER_ID);
            ApplicationProgram application = new ApplicationProgram(sAPPLICATION_ID, manufacturer, new MaskVersion("MV-07B0", "System 7 (BIM M 112)", 0x07B0))
            {
                ApplicationNumber = 0x01CF,
                ApplicationVersion = 0x10,
                Fingerprint = "0001",
                SupportsExtendedMemoryServices = true
            };

            ParameterTypeRestriction ptHardwareType = new ParameterTypeRestriction("PT-HardwareType", BaseTypes.BinaryValue, 8);
            ptHardwareType.Enumerations.Add(new TypeRestrictionEnumeration(ptHardwareType, 0, "DALI-2 gateway", HardwareType));
            application.ParameterRefs.Add(new ParameterRef(sAPPLICATION_ID + "_P-HardwareType_R-HardwareType",
                new PropertyParameter(sAPPLICATION_ID + "_P-HardwareType", "HardwareType", ptHardwareType, 0, 78), null, 0u));

            Add(application.ParameterRefs, sAPPLICATION_ID, 200001, Restriction("PT-SystemConfiguration", 2), 0u);
            for (uint nId = 200002; nId <= 200004; nId++)
                Add(application.ParameterRefs, sAPPLICATION_ID, nId, s_ptUInt8, (byte)0);

            for (uint nSystem = 1; nSystem <= nDALI_SYSTEMS; nSystem++)
            {
                application.Modules.Add(Module("DaliSystem", nSystem, 1, 90021, s_ptUInt8, (byte)0, 90022, s_ptUInt8, (byte)0,
                    90023, s_ptUInt8, (byte)0, 90024, s_ptUInt8, (byte)0, 90025, s_ptUInt8, (byte)0,
                    90070, Raw(640), new byte[640], 90071, Raw(640), new byte[640], 90072, Raw(192), new byte[192],
                    90073, Raw(256), new byte[256], 90074, Restriction("PT-Addressing", 6), 0u, 90080, s_ptUInt8, (byte)0,
                    97010, Raw(256), new byte[256], 97011, Raw(256), new byte[256], 100080, s_ptUInt8, (byte)0,
                    300000, Raw(6), new byte[6], 500000, s_ptUInt8, (byte)0, 500080, s_ptUInt8, (byte)0));
                for (uint n = 1; n <= nGROUPS; n++)
                    application.Modules.Add(Channel(Module("Group", nSystem, n, 100101, Restriction("PT-GroupType", 5), 0u, 100102, s_ptText, ""), nSystem, 0u, n));
                for (uint n = 1; n <= nDEVICES; n++)
                    application.Modules.Add(Channel(Module("SingleDevice", nSystem, n, 90101, s_ptUInt8, (byte)n, 90102, s_ptUInt8, (byte)0,
                        90103, s_ptUInt8, (byte)0xFF, 90104, s_ptText, "", 90105, s_ptUInt8, (byte)0, 90106, s_ptUInt8, (byte)0), nSystem, 1u, n));
                for (uint n = 1; n <= nDEVICES; n++)
                    application.Modules.Add(Module("RealDevice", nSystem, n, 90111, s_ptUInt8, (byte)0xFF, 90112, Raw(10), new byte[10],
                        90113, Raw(10), new byte[10], 90114, s_ptText, "", 90115, s_ptUInt32, 0u, 90116, s_ptUInt8, (byte)0,
                        90117, s_ptUInt8, (byte)0xFF, 90118, s_ptText, ""));
                for (uint n = 1; n <= nSCENES; n++)
                    application.Modules.Add(Module("Scene", nSystem, n, 500101, s_ptText, "", 500102, s_ptUInt8, (byte)n));
            }

            Hardware hardware = new Hardware("M-008E_H-DALI2GW", manufacturer);
            return new Product.Product("M-008E_H-DALI2GW_P-DALI2GW", hardware, new Hardware2Program("M-008E_H-DALI2GW_HP-01CF-10", application))
            {
                Text = "KNX DALI-2 Gateway secure",
                OrderNumber = "DALI2GW"
            };
        }

        //! The parameter of a device made from this product that has the DCA's parameter id _nId (its ParameterRef's tag).
        public static ParameterInstanceRef GetParameter(Device _device, uint _nId)
        {
            return _device.ActiveParameterInstanceRefs.First(_parameter => _parameter.ParameterRef.Tag == _nId.ToString());
        }

        //! The EVG number that single device _bNumber of DALI system _nSystem drives: its short-address parameter,
        //! which the ETS download hands to the gateway. No such single device: 0 (no EVG).
        public static byte GetSingleDeviceEvg(Device _device, uint _nSystem, byte _bNumber)
        {
            if (_bNumber < 1 || _bNumber > nDEVICES)
            {
                return 0;
            }
            return Convert.ToByte(GetParameter(_device, ParameterId(90101, _nSystem, _bNumber)).Value);
        }

        //! A parameter (id: the application's or module's id, then P-<parameter id>) and its ref (then R-<parameter id>).
        private static void Add(System.Collections.Generic.List<ParameterRef> _liParameterRefs, string _sPrefix, uint _nId, ParameterType _type, object _defaultValue)
        {
            string sParameterId = _sPrefix + "_P-" + _nId;
            _liParameterRefs.Add(new ParameterRef(sParameterId + "_R-" + _nId, new Parameter(sParameterId, "P" + _nId, _type), _nId.ToString(), _defaultValue));
        }

        //! A module instance's definition: (id of the first instance, type, default) triples, moved to system and instance.
        private static ModuleDefinition Module(string _sKind, uint _nSystem, uint _nNumber, params object[] _parameters)
        {
            ModuleDefinition module = new ModuleDefinition(string.Format("{0}_MD-{1}_M-{2}", sAPPLICATION_ID, _sKind, _nSystem));
            for (int i = 0; i < _parameters.Length; i += 3)
                Add(module.ParameterRefs, module.Id, ParameterId(Convert.ToUInt32(_parameters[i]), _nSystem, _nNumber), (ParameterType)_parameters[i + 1], _parameters[i + 2]);
            return module;
        }

        //! The id of parameter _nId (the DCA's id of DALI system 1, instance 1) in system _nSystem, instance _nNumber.
        private static uint ParameterId(uint _nId, uint _nSystem, uint _nNumber) => _nId + (_nSystem - 1) * 30000 + (_nNumber - 1) * 100;

        //! A DALI channel (a group: type 0, or a single device: type 1): its type and number, one tag for every channel of a
        //! DALI system ("9xx10" in system 1, "12xx10" in system 2: the DCA reads 'xx' as '00').
        private static ModuleDefinition Channel(ModuleDefinition _module, uint _nSystem, uint _nChannelType, uint _nNumber)
        {
            string sPrefix = (9 + 3 * (_nSystem - 1)).ToString();
            _module.ParameterRefs.Add(new ParameterRef(_module.Id + "_P-90010_R-90010", new Parameter(_module.Id + "_P-90010", "ChannelType", Restriction("PT-ChannelType", 2)), sPrefix + "xx10", _nChannelType));
            _module.ParameterRefs.Add(new ParameterRef(_module.Id + "_P-90011_R-90011", new Parameter(_module.Id + "_P-90011", "Number", s_ptUInt8), sPrefix + "xx11", (byte)_nNumber));
            return _module;
        }

        private static ParameterTypeRaw Raw(uint _nSize) => new ParameterTypeRaw("PT-Raw" + _nSize, _nSize);

        //! An enumeration with the values 0 .. count - 1.
        private static ParameterTypeRestriction Restriction(string _sId, uint _nCount)
        {
            ParameterTypeRestriction type = new ParameterTypeRestriction(_sId, BaseTypes.Value, 8);
            for (uint nValue = 0; nValue < _nCount; nValue++)
                type.Enumerations.Add(new TypeRestrictionEnumeration(type, nValue, nValue.ToString()));
            return type;
        }
    }
}
