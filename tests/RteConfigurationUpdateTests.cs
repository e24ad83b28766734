namespace torneTec.SystemDesk.Components.RteGenerationController.Tests
{
    using System.Linq;
    using RteExample;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
    using Xunit;

    public class RteConfigurationUpdateTests
    {
        [Fact]
        public void UpdateRteConfigurationCommandFillsAndExportsTheRteModule()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            var input = new BswPluginInput { EcuConfigurationEntity = project.Ecu, ModuleConfigurationEntity = project.Rte, SystemEntity = project.ValueCollection.EcuExtractRef.Value, CommandLine = string.Empty };

            new RteGenerationControllerComponent().RteGenerationController.UpdateRteConfiguration(input);

            IRte rte = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            Assert.Equal(new[] { "Controller", "Monitor" }, rte.RteSwComponentInstance.Select(i => i.GetName()));
            Assert.Equal("/Components/EcuComposition/Controller", rte.RteSwComponentInstance[0].RteSoftwareComponentInstanceRef);
            Assert.Equal(new[] { "UInt8", "Int32", "Bool" }, rte.RteBaseTypeMapping.Select(m => m.RteTargetConfigTypeName));
            Assert.Equal(new[] { "/BaseTypes/uint8" }, rte.RteBaseTypeMapping[0].RteSwBaseTypeRef);
            Assert.Equal(new[] { "Task_10ms", "Task_Init" }, rte.RteOsInteraction.Single().RteUsedOsActivation.Select(a => a.GetName()));
        }
    }
}
