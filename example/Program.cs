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
    //! ETS's part: a project with one DALI-2 gateway device (three DALI devices on its simulated line),
    //! the add-in initialized, its control shown in a window and the add-in disposed when the window closes.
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

            using (DaliGwDca dca = new DaliGwDca())
            {
                dca.Initialize(new InitializationContext(project));
                Window window = new Window { Title = "DALNORIO KNX DALI-2 Gateway secure DCA", Width = 1200, Height = 800, Content = dca.GetDcaUi(new[] { device }) };
                new Application().Run(window);
            }
        }
    }
}
