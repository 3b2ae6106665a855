// Stand-in for the gateway device: one DALI control gear on a line of the simulated gateway.
using System.Collections.Generic;

namespace Knx.Ets.Sdk.Simulation
{
    /// <summary>
    /// A DALI control gear on the line of a simulated DALI system.
    /// </summary>
    public class SimulatedDaliDevice
    {
        #region Constants

        public const byte bNO_SHORT_ADDRESS = 0xFF;
        public const byte bDEVICE_TYPE_8 = 8;
        public const byte bLEVEL_MAX = 0xFE;
        //! Neutral white of a reset (the DCA's comment on the reset says "500K": taken as 5000 K).
        public const ushort wRESET_COLOUR_TEMP = 5000;

        //! DALI QUERY STATUS bits.
        public const byte bSTATUS_CONTROL_GEAR_FAILURE = 0x01;
        public const byte bSTATUS_LAMP_FAILURE = 0x02;
        public const byte bSTATUS_LAMP_ON = 0x04;
        public const byte bSTATUS_RESET_STATE = 0x20;

        #endregion

        #region Member

        private readonly uint m_nLongAddress;
        private readonly byte m_bDeviceType;
        private readonly byte m_bSubInfo;
        private Dictionary<byte, SimulatedDaliDevice> m_dicScenes = new Dictionary<byte, SimulatedDaliDevice>();

        #endregion

        #region Construction

        //! _bSubInfo: for DT8 bit0 XY, bit1 colour temperature, bits5-7 number of RGBWAF channels; 0xFF = none.
        public SimulatedDaliDevice(uint _nLongAddress, byte _bDeviceType, byte _bSubInfo = 0xFF)
        {
            m_nLongAddress = _nLongAddress & 0xFFFFFF;
            m_bDeviceType = _bDeviceType;
            m_bSubInfo = _bSubInfo;
            ShortAddress = bNO_SHORT_ADDRESS;
            //! A new control gear holds the reset values.
            Reset();
        }

        #endregion

        #region Properties

        public uint LongAddress { get { return m_nLongAddress; } }
        public byte DeviceType { get { return m_bDeviceType; } }
        public byte SubInfo { get { return m_bSubInfo; } }

        //! DALI short address 0..63 (EVG number - 1), 0xFF = none.
        public byte ShortAddress { get; set; }

        //! Memberships in the gateway groups 1..32 (bit n-1 for group n).
        public uint Groups { get; set; }

        public byte Level { get; set; }
        public ushort ColourTemp { get; set; }
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
        public byte White { get; set; }

        //! Failures the device reports (bSTATUS_CONTROL_GEAR_FAILURE, bSTATUS_LAMP_FAILURE).
        public byte Failures { get; set; }

        public bool IsInResetState { get; set; }

        public bool SupportsColourTemp
        {
            get { return m_bDeviceType == bDEVICE_TYPE_8 && m_bSubInfo != 0xFF && (m_bSubInfo & 0x02) != 0; }
        }

        public bool SupportsColour
        {
            get { return m_bDeviceType == bDEVICE_TYPE_8 && m_bSubInfo != 0xFF && (m_bSubInfo >> 5) >= 3; }
        }

        //! The answer to DALI QUERY STATUS.
        public byte Status
        {
            get
            {
                byte bStatus = (byte)(Failures & (bSTATUS_CONTROL_GEAR_FAILURE | bSTATUS_LAMP_FAILURE));
                if (Level > 0)
                {
                    bStatus |= bSTATUS_LAMP_ON;
                }
                if (IsInResetState)
                {
                    bStatus |= bSTATUS_RESET_STATE;
                }
                return bStatus;
            }
        }

        #endregion

        #region Scenes

        //! Stores the current level and colour as scene _bScene.
        public void LearnScene(byte _bScene)
        {
            SimulatedDaliDevice sceneValues = (SimulatedDaliDevice)MemberwiseClone();
            sceneValues.m_dicScenes = null;
            m_dicScenes[_bScene] = sceneValues;
        }

        //! Recalls scene _bScene; a device without this scene keeps its values.
        public void RecallScene(byte _bScene)
        {
            SimulatedDaliDevice sceneValues;
            if (m_dicScenes.TryGetValue(_bScene, out sceneValues))
            {
                Level = sceneValues.Level;
                ColourTemp = sceneValues.ColourTemp;
                Red = sceneValues.Red;
                Green = sceneValues.Green;
                Blue = sceneValues.Blue;
                White = sceneValues.White;
                IsInResetState = false;
            }
        }

        public bool HasScene(byte _bScene)
        {
            return m_dicScenes.ContainsKey(_bScene);
        }

        //! DALI RESET: levels to maximum, neutral white, no groups, no scenes.
        public void Reset()
        {
            Level = bLEVEL_MAX;
            ColourTemp = wRESET_COLOUR_TEMP;
            Red = 0;
            Green = 0;
            Blue = 0;
            White = bLEVEL_MAX;
            Groups = 0;
            m_dicScenes.Clear();
            IsInResetState = true;
        }

        #endregion
    }
}
