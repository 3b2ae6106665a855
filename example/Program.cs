using System;
using System.Linq;
using System.Windows;
using Dratalix.CS.DaliGwDca;
using Knx.Ets.Sdk.AddIns.AddInViews;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.Simulation;

namespace DaliGwDcaExample
{
    //! ETS's part: a project with one DALI-2 gateway device (three DALI devices on its simulated line), its DALI
    //! system 1 set up as a user sets it in ETS's parameter dialog, the add-in initialized with its own add-in data,
    //! its control shown in a window and the add-in disposed when the window closes.
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Project project = new Project("DALI example");
            Line line = project.DefaultInstallation.Areas.Add("Area 1", 1).Lines.Add("Line 1", MediumType.TP).First();
            Device device = line.AddDevice(DaliGatewayProduct.Create(), 10);
            device.Gateway.DaliSystem1.AddDevice(0x123456, 6);
            device.Gateway.DaliSystem1.AddDevice(0x234567, 8, 0x02);
            device.Gateway.DaliSystem1.AddDevice(0x345678, 8, 0x62);

            //! DALI system 1: groups and single devices, two groups, two single devices (one DT8), two scenes.
            SetParameter(device, DbConst.nPARA_ID_ADDRESSING, EnumAddressing.GroupControl16AndDeviceControl);
            SetParameter(device, DbConst.nPARA_ID_CONFIG_GROUPS_COUNT, 2);
            SetParameter(device, DbConst.nPARA_ID_GROUP_NAME, "Corridor");
            SetParameter(device, DbConst.nPARA_ID_GROUP_GROUP_TYPE + DbConst.nPARA_ID_OFFSET, EnumDaliGroupType.BrightnessAndColourTemperature);
            SetParameter(device, DbConst.nPARA_ID_GROUP_NAME + DbConst.nPARA_ID_OFFSET, "Office");
            SetParameter(device, DbConst.nPARA_ID_CONFIG_SINGLE_DEVICES_COUNT, 2);
            SetParameter(device, DbConst.nPARA_ID_SINGLEDEVICE_DEVICE_TYPE, EnumDaliDeviceType.DT6_LED_LampControlGear);
            SetParameter(device, DbConst.nPARA_ID_SINGLEDEVICE_NAME, "Entrance spot");
            SetParameter(device, DbConst.nPARA_ID_SINGLEDEVICE_DEVICE_TYPE + DbConst.nPARA_ID_OFFSET, EnumDaliDeviceType.DT8_ColourControlGear);
            SetParameter(device, DbConst.nPARA_ID_SINGLEDEVICE_SUB_TYPE + DbConst.nPARA_ID_OFFSET, EnumDaliColourType.ColourTemperature);
            SetParameter(device, DbConst.nPARA_ID_SINGLEDEVICE_NAME + DbConst.nPARA_ID_OFFSET, "Desk lamp");
            SetParameter(device, DbConst.nPARA_ID_CONFIG_SCENE_FUNCTION_IS_ACTIVE, 1);
            SetParameter(device, DbConst.nPARA_ID_CONFIG_SCENES_COUNT, 2);
            SetParameter(device, DbConst.nPARA_ID_SCENE_NAME, "Morning");
            SetParameter(device, DbConst.nPARA_ID_SCENE_KNX_SCENE_NUMBER, 5);
            SetParameter(device, DbConst.nPARA_ID_SCENE_NAME + DbConst.nPARA_ID_OFFSET, "Evening");
            SetParameter(device, DbConst.nPARA_ID_SCENE_KNX_SCENE_NUMBER + DbConst.nPARA_ID_OFFSET, 12);

            using (DaliGwDca dca = new DaliGwDca())
            {
                //! ETS hands an add-in its own add-in data.
                project.AddinData.AddinId = dca.AppId;
                dca.Initialize(new InitializationContext(project));
                Window window = new Window { Title = "DALNORIO KNX DALI-2 Gateway secure DCA", Width = 1200, Height = 800, Content = dca.GetDcaUi(new[] { device }) };
                new Application().Run(window);
            }
        }

        //! A value in the device's parameter dialog; an enumeration's value as ETS holds it (uint).
        private static void SetParameter(Device _device, uint _nId, object _value)
        {
            DaliGatewayProduct.GetParameter(_device, _nId).Value = _value is Enum ? Convert.ToUInt32(_value) : _value;
        }
    }
}
