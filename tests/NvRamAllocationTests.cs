/*
 * Tests how the RTE generation controller turns NV RAM service needs and NV block components into
 * NV RAM allocations in the RTE configuration. Each test builds an example project and adds
 * service dependencies with role-tagged data or NV block component types. It then calls Run, which
 * clears the static result and message logs, invokes UpdateNvRamAllocations and returns the single
 * closed feature result. Allocations reads the result back per component instance through an IRte
 * wrapper, so the tests can check mapping and descriptor references and the RAM and ROM symbols.
 * The tests cover what gets an allocation, reruns that update or remove allocations, and an
 * instance conflict that produces an error.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using RteExample;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ServiceNeeds;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.NvBlockComponent;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
    using Xunit;

    [Collection("Host")]
    public class NvRamAllocationTests
    {
        /// <summary>
        /// Prefix of the NV RAM mapping references of the controller's dependencies. Cutting it off
        /// leaves the dependency name, e.g. "NvDep".
        /// </summary>
        private const string ControllerIb = "/Components/ControllerType/IB_ControllerType/";

        [Fact]
        public void UpdateNvRamAllocationsCommandAllocatesNvBlockNeedsAndDescriptorsAndExports()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            AddNvBlockSwc(project, "NvStore", "Block1", "Block2");

            Assert.Equal(FeatureResult.Success, Run(project));

            // A dependency allocation has a mapping reference and no descriptor reference. Its
            // symbols are "Rte_" plus the instance name plus the data name, with "Default" on the
            // ROM symbol here.
            var need = Allocations(project, "Monitor").Single();
            Assert.Equal("/Components/MonitorType/IB_MonitorType/NvMonitorState", need.RteSwNvRamMappingRef);
            Assert.Null(need.RteSwNvBlockDescriptorRef);
            Assert.Equal("Rte_Monitor_MonitorState", need.RteNvmRamBlockLocationSymbol);
            Assert.Equal("Rte_Monitor_MonitorStateDefault", need.RteNvmRomBlockLocationSymbol);
            var blocks = Allocations(project, "NvStore");
            // An NV block component gets one allocation per descriptor, in descriptor order, with
            // only the descriptor reference set.
            Assert.Equal(new[] { "/Components/NvStoreType/Block1", "/Components/NvStoreType/Block2" }, blocks.Select(a => a.RteSwNvBlockDescriptorRef));
            Assert.All(blocks, a => Assert.True(a.RteSwNvRamMappingRef == null && a.RteNvmRamBlockLocationSymbol == null && a.RteNvmRomBlockLocationSymbol == null));
            Assert.Empty(Allocations(project, "Controller"));
        }

        [Fact]
        public void SymbolsComeFromTheAssignedRolesAndSharedParametersAreNamedAfterTheType()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            var behavior = Behavior(project, "ControllerType");
            var shared = new ParameterDataPrototype("Shared");
            behavior.SharedParameters.Add(shared);
            // The "defaultValue" role gives the ROM symbol and "ramBlock" gives the RAM symbol.
            AddNvNeed(behavior, "NvShared", ("defaultValue", shared), ("ramBlock", new VariableDataPrototype("Buf")));
            // Roles match case-sensitively, so the "RamBlock" assignment is ignored and only Ram
            // gives the RAM symbol.
            AddNvNeed(behavior, "NvRamOnly", ("RamBlock", new VariableDataPrototype("Wrong")), ("ramBlock", new VariableDataPrototype("Ram")));
            // Without assigned data the dependency still gets an allocation, with both symbols
            // null.
            AddNvNeed(behavior, "NvBare");

            Assert.Equal(FeatureResult.Success, Run(project));

            // Keys keep the order of the dependencies, and each key is the mapping reference minus
            // the controller prefix.
            var byNeed = Allocations(project, "Controller").ToDictionary(a => a.RteSwNvRamMappingRef.Substring(ControllerIb.Length));
            Assert.Equal(new[] { "NvShared", "NvRamOnly", "NvBare" }, byNeed.Keys);
            // The local Buf is named after the instance, "Rte_Controller_Buf". The shared
            // parameter is named after the component type, "Rte_ControllerType_Shared".
            Assert.Equal(("Rte_Controller_Buf", "Rte_ControllerType_Shared"), (byNeed["NvShared"].RteNvmRamBlockLocationSymbol, byNeed["NvShared"].RteNvmRomBlockLocationSymbol));
            Assert.Equal(("Rte_Controller_Ram", null), (byNeed["NvRamOnly"].RteNvmRamBlockLocationSymbol, byNeed["NvRamOnly"].RteNvmRomBlockLocationSymbol));
            Assert.Equal((null, null), (byNeed["NvBare"].RteNvmRamBlockLocationSymbol, byNeed["NvBare"].RteNvmRomBlockLocationSymbol));
        }

        [Fact]
        public void CalibrationMeasurementAndOtherServiceNeedsGetNoAllocation()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            var behavior = Behavior(project, "ControllerType");
            var measured = new VariableDataPrototype("Measured");
            // Registers Measured as static memory of the behavior, so the NvMeasurement
            // dependency's RAM block is a static memory variable.
            behavior.StaticMemorys.Add(measured);
            AddNvNeed(behavior, "NvCalibration", ("ramBlock", new ParameterDataPrototype("Cal")));
            AddNvNeed(behavior, "NvMeasurement", ("ramBlock", measured));
            // Swaps the needs created by AddNvNeed for a different needs type.
            AddNvNeed(behavior, "Other", ("ramBlock", new VariableDataPrototype("Buf"))).ServiceNeeds.Value = new OtherNeeds();
            AddNvNeed(behavior, "NvDep", ("ramBlock", new VariableDataPrototype("Buf")));

            Assert.Equal(FeatureResult.Success, Run(project));

            // Of the four dependencies, only NvDep, whose RAM block is a plain local variable, is
            // allocated.
            Assert.Equal(new[] { ControllerIb + "NvDep" }, Allocations(project, "Controller").Select(a => a.RteSwNvRamMappingRef));
        }

        [Fact]
        public void RerunUpdatesKeptAllocationsAndRemovesThoseNoLongerNeeded()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            var behavior = Behavior(project, "ControllerType");
            var def = new ParameterDataPrototype("Def");
            var buf2 = new VariableDataPrototype("Buf2");
            AddNvNeed(behavior, "NvDep", ("ramBlock", new VariableDataPrototype("Buf")), ("defaultValue", def));
            AddNvNeed(behavior, "NvDep2", ("ramBlock", buf2));
            var nvType = AddNvBlockSwc(project, "NvStore", "Block1", "Block2");
            Assert.Equal(FeatureResult.Success, Run(project));
            Assert.Equal(2, Allocations(project, "Controller").Count);
            Assert.Single(Allocations(project, "Monitor"));
            // Its name is kept so the rerun can be shown to update this allocation instead of
            // replacing it.
            string keptName = Allocations(project, "Controller").First().GetName();

            // After the first run, def becomes a shared parameter, buf2 becomes static memory,
            // Block2 is removed and the Monitor's runnables are cleared.
            behavior.SharedParameters.Add(def);
            behavior.StaticMemorys.Add(buf2);
            nvType.NvBlockDescriptors.RemoveAt(1);
            Behavior(project, "MonitorType").Runnables.Clear();
            Assert.Equal(FeatureResult.Success, Run(project));

            // NvDep keeps its allocation name and now takes its ROM symbol from the type. NvDep2,
            // Block2 and the Monitor's allocation are removed.
            var kept = Allocations(project, "Controller").Single();
            Assert.Equal((keptName, ControllerIb + "NvDep", "Rte_ControllerType_Def"), (kept.GetName(), kept.RteSwNvRamMappingRef, kept.RteNvmRomBlockLocationSymbol));
            Assert.Equal(new[] { "/Components/NvStoreType/Block1" }, Allocations(project, "NvStore").Select(a => a.RteSwNvBlockDescriptorRef));
            Assert.Empty(Allocations(project, "Monitor"));
        }

        [Fact]
        public void ConflictingPrototypesAreReportedAsErrorAndNothingIsExported()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            AddNvNeed(Behavior(project, "ControllerType"), "NvDep", ("ramBlock", new VariableDataPrototype("Buf")));
            var components = ((ICompositionSwComponentType)project.RootComposition.SoftwareCompositionTref.Value).Components;
            ((SwComponentPrototype)components[1]).SdId = components[0].SdId;

            Assert.Equal(FeatureResult.Error, Run(project));

            // Exactly one top-level message is logged: code 1023 with a single child of code 1039.
            // The RTE module keeps no containers.
            var error = MessageLog.Submitted.Single(m => m.Parent == null).Message;
            Assert.Equal("1023:1039", error.MessageCode + ":" + string.Join(",", error.Children.Select(c => c.MessageCode)));
            Assert.Empty(project.Rte.Containers);
        }

        private static FeatureResult Run(ExampleProject project)
        {
            // Both static logs are cleared first, so Single fails unless this call closes exactly
            // one feature result.
            FeatureResultLayer.Closed.Clear();
            MessageLog.Clear();
            new RteGenerationControllerComponent().RteGenerationController.UpdateNvRamAllocations(project.CreateInput());
            return FeatureResultLayer.Closed.Single().Result;
        }

        /// <summary>
        /// Allocations of every component instance with the given name, flattened into one list.
        /// </summary>
        private static List<IRteNvRamAllocation> Allocations(ExampleProject project, string instance) =>
            WrapperCreator.CreateWrapper<IRte>(project.Rte).RteSwComponentInstance.Where(i => i.GetName() == instance).SelectMany(i => i.RteNvRamAllocation).ToList();

        /// <summary>
        /// Searches the whole tree without depth limit and expects exactly one atomic type with
        /// that short name and exactly one internal behavior.
        /// </summary>
        private static ISwcInternalBehavior Behavior(ExampleProject project, string type) =>
            project.Root.GetTypeFromSubtree<IAtomicSwComponentType>(int.MaxValue).Single(t => t.ShortName.Value == type).InternalBehaviors.Single();

        /// <summary>
        /// Adds a dependency to the behavior with new default service needs and one assigned data
        /// entry per pair. A variable prototype goes in as a used data element. Any other data is
        /// cast to a parameter prototype and goes in as a used parameter element, so data that is
        /// neither makes the cast throw.
        /// </summary>
        private static ISwcServiceDependency AddNvNeed(ISwcInternalBehavior behavior, string name, params (string Role, IIdentifiable Data)[] assignments)
        {
            var dependency = new SwcServiceDependency(name);
            behavior.ServiceDependencys.Add(dependency);
            dependency.ServiceNeeds.SetNew();
            foreach (var (role, data) in assignments)
            {
                var assignment = dependency.AssignedDatas.AddNew();
                assignment.Role.Value = role;
                if (data is IVariableDataPrototype variable)
                {
                    assignment.UsedDataElement.SetNew().LocalVariableRef.Value = variable;
                }
                else
                {
                    assignment.UsedParameterElement.SetNew().LocalParameterRef.Value = (IParameterDataPrototype)data;
                }
            }

            return dependency;
        }

        /// <summary>
        /// Builds an NV block type named name + "Type" in the Components package, with an "IB_"
        /// behavior, one port and the given descriptors. It adds a prototype named name to the root
        /// composition and returns the type so tests can change its descriptors later.
        /// </summary>
        private static NvBlockSwComponentType AddNvBlockSwc(ExampleProject project, string name, params string[] descriptors)
        {
            var type = new NvBlockSwComponentType(name + "Type");
            project.Root.ArPackages.Single(p => p.ShortName.Value == "Components").Elements.Add(type);
            type.InternalBehaviors.Add(new SwcInternalBehavior("IB_" + type.ShortName.Value));
            type.Ports.Add(new PortPrototype("PNv"));
            foreach (string descriptor in descriptors)
            {
                type.NvBlockDescriptors.Add(new NvBlockDescriptor(descriptor));
            }

            ((ICompositionSwComponentType)project.RootComposition.SoftwareCompositionTref.Value).Components.Add(new SwComponentPrototype(name, type));
            return type;
        }

        /// <summary>
        /// A service needs type with no content, used to replace the default needs of a dependency.
        /// </summary>
        private class OtherNeeds : Identifiable, IServiceNeeds
        {
        }
    }
}
