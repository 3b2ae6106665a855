using System;

namespace Dratalix.CS.DaliGwDca
{
    //! Base of the parameters of one DALI system: the parameter ids of DALI system 'n' lie 'n - 1' system offsets behind those of DALI system 1.
    public abstract class DeviceParameterDaliSystemBase : DeviceParameterBase
    {
        #region Fields

        private readonly UInt32 m_nSystemOffset;
        #endregion


        #region Properties

        protected UInt32 SystemNumber { get; }
        #endregion


        #region Constructors

        public DeviceParameterDaliSystemBase(IParameterManager _parameterManager, UInt32 _nSystemNumber, UInt32 _nSystemOffset = DbConst.nPARA_ID_SYSTEM_OFFSET)
            : base(_parameterManager)
        {
            SystemNumber = _nSystemNumber;
            m_nSystemOffset = _nSystemOffset;
        }
        #endregion


        #region Protected methods

        protected virtual UInt32 GetParameterId(UInt32 _nParameterIdOffset)
        {
            return _nParameterIdOffset + ((SystemNumber - 1) * m_nSystemOffset);
        }
        #endregion
    }

    //! Base of the parameters of one numbered instance (real device, single device, scene) of a DALI system.
    public abstract class DeviceParameterDaliSystemAndDeviceBase : DeviceParameterDaliSystemBase
    {
        #region Fields

        private readonly UInt32 m_nInstanceOffset;
        #endregion


        #region Properties

        public UInt32 Number { get; }
        #endregion


        #region Constructors

        public DeviceParameterDaliSystemAndDeviceBase(IParameterManager _parameterManager, UInt32 _nSystemNumber, UInt32 _nNumber, UInt32 _nInstanceOffset = DbConst.nPARA_ID_OFFSET)
            : base(_parameterManager, _nSystemNumber)
        {
            Number = _nNumber;
            m_nInstanceOffset = _nInstanceOffset;
        }
        #endregion


        #region Protected methods

        protected override UInt32 GetParameterId(UInt32 _nParameterIdOffset)
        {
            return base.GetParameterId(_nParameterIdOffset) + ((Number - 1) * m_nInstanceOffset);
        }
        #endregion
    }

    //! Base of the parameters of one DALI group of a DALI system.
    public abstract class DeviceParameterDaliSystemAndGroupBase : DeviceParameterDaliSystemAndDeviceBase
    {
        #region Constructors

        public DeviceParameterDaliSystemAndGroupBase(IParameterManager _parameterManager, UInt32 _nSystemNumber, UInt32 _nNumber)
            : base(_parameterManager, _nSystemNumber, _nNumber)
        {
        }
        #endregion
    }
}
