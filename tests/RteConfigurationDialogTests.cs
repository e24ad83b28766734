namespace torneTec.SystemDesk.Components.RteGenerationController.Tests
{
    using System.Linq;
    using RteExample;
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
    using Xunit;

    // The dialog itself (view model, view, grids) is WPF and cannot be loaded under Mono; the exclusive-area,
    // inter-runnable, NvM and event wrappers read their choice lists from the view model in their constructors.
    // What runs without WPF: the calibration wrapper's write into the Rte configuration and the module's Apply/Cancel,
    // which decide whether the dialog's edits (written straight into the module) persist.
    [Collection("Host")]
    public class RteConfigurationDialogTests
    {
        [Fact]
        public void DialogEditsAreRevertedByCancelAndKeptByApply()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            IRte rte = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            var module = (Module)rte;
            foreach (string type in new[] { "ControllerType", "MonitorType" })
            {
                IRteSwComponentType swComponentType = rte.RteSwComponentType.AddNew(type);
                swComponentType.RteComponentTypeRef = "/Components/" + type;
                swComponentType.RteComponentTypeCalibration.AddNew("Calibration");
            }

            module.SetName("Rte");
            module.Description = "before";
            rte.RteGeneration.RteDataTypePackage.Add("/BaseTypes");
            module.Apply();

            // The edits the dialog makes: a calibration row of the second type, short name, description, data type packages.
            void Edit()
            {
                new CalibrationWrapper { SoftwareComponentPath = "/Components/MonitorType", Element = rte.RteSwComponentType[1].RteComponentTypeCalibration.First() }.CalibrationSupport = true;
                module.SetName("RteEcu");
                module.Description = "after";
                rte.RteGeneration.RteDataTypePackage.RemoveAt(0);
                rte.RteGeneration.RteDataTypePackage.Add("/Components");
            }

            string State() => string.Join("|", module.GetName(), module.Description, string.Join(",", rte.RteGeneration.RteDataTypePackage),
                string.Join(",", rte.RteSwComponentType.Select(t => t.RteComponentTypeCalibration.Single().RteCalibrationSupportEnabled)));

            Edit();
            Assert.Equal("RteEcu|after|/Components|False,True", State());
            module.Cancel();
            Assert.Equal("Rte|before|/BaseTypes|False,False", State());

            Edit();
            module.Apply();
            module.Cancel();
            Assert.Equal("RteEcu|after|/Components|False,True", State());
        }
    }
}
