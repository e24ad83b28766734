/*
 * Runs the Rte generation controller's update on an ExampleProject and checks the Rte module
 * configuration it writes. Most tests first shape the project: they add BSW modules with AddBsw,
 * add raw instance containers with AddInstance, or preset Rte content by filling a wrapper and
 * exporting it with EntityExport. They then call Run and read the result back, either through a
 * fresh IRte wrapper or as flattened container names from Names. Messages are checked through
 * Codes, which reads the static MessageLog that Run clears before each update.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using RteExample;
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.SpecialData;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswInterfaces;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswOverview;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.SwcBswMapping;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.TriggerDeclaration;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCParameterDefTemplate;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.ImportExport;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
    using Xunit;

    /// <summary>
    /// xUnit runs the tests of one collection one after another; these tests rely on that because
    /// MessageLog and FeatureResultLayer.Closed are static and are cleared and read by every run.
    /// </summary>
    [Collection("Host")]
    public class RteConfigurationUpdateTests
    {
        /// <summary>
        /// Definition path for the first Variants row; the other rows use the AUTOSAR path, which
        /// changes which containers the wrapper writes.
        /// </summary>
        private const string Rte = "/torneTec/Rte";

        /// <summary>
        /// Full update with one BSW module added: checks SWC instances, base type mappings,
        /// component types, OS activations and the BSW module instance with one connection of each
        /// kind.
        /// </summary>
        [Fact]
        public void UpdateRteConfigurationCommandFillsAndExportsTheRteModule()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            // Without this module the single RteBswModuleInstance checked below would not exist;
            // its required entries are named after the connection names asserted at the end.
            AddBsw(project, "Com");

            // Run returns the last result layer the update closed, so Success here covers the
            // whole command.
            Assert.Equal(FeatureResult.Success, Run(project).Result);

            // A fresh wrapper over project.Rte reads what the command exported into the
            // containers, not any in-memory state of the controller.
            IRte rte = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            // One instance per prototype of the example composition, named after the prototype and
            // in composition order.
            Assert.Equal(new[] { "Controller", "Monitor" }, rte.RteSwComponentInstance.Select(i => i.GetName()));
            Assert.Equal("/Components/EcuComposition/Controller", rte.RteSwComponentInstance[0].RteSoftwareComponentInstanceRef);
            Assert.Equal(new[] { "EA_ControllerType" }, rte.RteSwComponentInstance[0].RteExclusiveAreaImplementation.Select(e => e.GetName()));
            // SWC exclusive areas get COOPERATIVE_RUNNABLE_PLACEMENT here, while the BSW exclusive
            // area below gets OS_INTERRUPT_BLOCKING.
            Assert.Equal(EnumRteExclusiveAreaImplMechanism.COOPERATIVE_RUNNABLE_PLACEMENT, rte.RteSwComponentInstance[0].RteExclusiveAreaImplementation[0].RteExclusiveAreaImplMechanism);
            Assert.Equal("/Components/ControllerType/IB_ControllerType/Irv_Step", rte.RteSwComponentInstance[0].RteInterrunableVariable.Single().InterRunnableVariableRef);
            // Mappings follow the base types of the example target config in this order.
            Assert.Equal(new[] { "UInt8", "Int32", "Bool" }, rte.RteBaseTypeMapping.Select(m => m.RteTargetConfigTypeName));
            var uint8 = rte.RteBaseTypeMapping[0];
            // Each value of the UInt8 mapping is compared in one array so a mismatch shows every
            // field; the numbers are longs and doubles because the wrapper exposes them with those
            // types.
            Assert.Equal(new object[] { "/BaseTypes/uint8", "8 bit unsigned integer", 8L, "unsigned char", 0.0, 255.0, 1L, EnumRteBaseTypeByteOrder.MSB_LAST, true },
                new object[] { uint8.RteSwBaseTypeRef.Single(), uint8.Description, uint8.RteBaseTypeNumberOfBits, uint8.RteBaseTypeCodedType, uint8.RteBaseTypeMin, uint8.RteBaseTypeMax, uint8.RteBaseTypeAlignment, uint8.RteBaseTypeByteOrder, uint8.RteBaseTypeAtomicAccess });
            // Component types are named with the prefix Ct before the type short name.
            Assert.Equal(new[] { "CtControllerType", "CtMonitorType" }, rte.RteSwComponentType.Select(t => t.GetName()));
            Assert.True(rte.RteSwComponentType[0].RteComponentTypeCalibration.Single().RteCalibrationSupportEnabled);
            Assert.Equal(new[] { "Task_10ms", "Task_Init" }, rte.RteOsInteraction.Single().RteUsedOsActivation.Select(a => a.GetName()));

            var com = rte.RteBswModuleInstance.Single();
            // Name, implementation ref and configuration ref of the Com instance, all derived from
            // what AddBsw created.
            Assert.Equal(new[] { "MiComCfg", "/BswCom/ComImpl", "/EcucValues/ComCfg" }, new[] { com.GetName(), com.RteBswImplementationRef, com.RteBswModuleConfigurationRef });
            // The exclusive area declared by AddBsw is found by its reference path
            // /BswCom/Com/IB/EA_Com.
            Assert.Equal(EnumRteExclusiveAreaImplMechanism.OS_INTERRUPT_BLOCKING, com.RteBswExclusiveAreaImpl.Single(e => e.RteBswExclusiveAreaRef == "/BswCom/Com/IB/EA_Com").RteExclusiveAreaImplMechanism);
            // Each required connection is named after the required element of the Com description
            // and refers to it by path.
            Assert.Equal("/BswCom/Com/Det_ReportError", com.RteBswRequiredClientServerConnection.Single(c => c.GetName() == "Det_ReportError").RteBswRequiredClientServerEntryRef);
            Assert.Equal("/BswCom/Com/EcuMode", com.RteBswRequiredModeGroupConnection.Single(c => c.GetName() == "EcuMode").RteBswRequiredModeGroupRef);
            Assert.Equal("/BswCom/Com/Tick", com.RteBswRequiredTriggerConnection.Single(c => c.GetName() == "Tick").RteBswRequiredTriggerRef);
            Assert.Equal("/BswCom/Com/Speed", com.RteBswRequiredSenderReceiverConnection.Single(c => c.GetName() == "Speed").RteBswRequiredVariableDataPrototypeRef);
        }

        /// <summary>
        /// The direct API fills a wrapper and returns it, but writes nothing into the Rte
        /// containers.
        /// </summary>
        [Fact]
        public void UpdateTornetecRteConfigurationCallReturnsTheUpdatedWrapperWithoutExport()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            // Cleared here because this test calls the controller directly instead of through Run.
            MessageLog.Clear();

            // With a null wrapper argument the call returns a wrapper of its own.
            IRte fresh = Controller.UpdateTornetecRteConfiguration(project.ValueCollection, project.Rte, project.RootComposition, null);
            IRte given = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            // With a wrapper passed in, the same object is filled and returned, as Assert.Same
            // checks below.
            IRte returned = Controller.UpdateTornetecRteConfiguration(project.ValueCollection, project.Rte, project.RootComposition, given);

            Assert.Equal(new[] { "Controller", "Monitor" }, fresh.RteSwComponentInstance.Select(i => i.GetName()));
            Assert.Same(given, returned);
            Assert.Equal(new[] { "Controller", "Monitor" }, given.RteSwComponentInstance.Select(i => i.GetName()));
            // Neither call exported, so the module's containers are still empty.
            Assert.Empty(project.Rte.Containers);

            // Points the platform at a file that does not exist, so the target config cannot be
            // read.
            project.Ecu.Platform.Value = Path.Combine(Path.GetTempPath(), "missing", "TargetConfig.xml");
            // On that failure the call returns null instead of a wrapper.
            Assert.Null(Controller.UpdateTornetecRteConfiguration(project.ValueCollection, project.Rte, project.RootComposition, null));
            // Only one message in total: the two successful calls above logged nothing, and the
            // failure logs 1028, the same code the null-path row of TargetConfigs expects.
            Assert.Equal(new[] { 1028 }, Codes);
        }

        /// <summary>
        /// Rows: definition path, interface to declare as an explicit module definition (null for
        /// none), names that must appear, names that must not appear, and expected message codes.
        /// The last row declares only the instance container interface and expects no containers at
        /// all plus code 1040.
        /// </summary>
        public static IEnumerable<object[]> Variants => new[]
        {
            new object[] { Rte, null, new[] { "RteBaseTypeMapping", "RteOsInteraction", "RteBswRequiredClientServerConnection" }, new string[0], new int[0] },
            new object[] { "/AUTOSAR/EcucDefs/Rte", null, new[] { "RteBswRequiredClientServerConnection", "RteExclusiveAreaImplMechanism", "RteComponentTypeCalibration" }, new[] { "RteBaseTypeMapping", "RteOsInteraction" }, new int[0] },
            new object[] { "/AUTOSAR/EcucDefs/Rte", typeof(Internal.Plugin.Minimal.IRte), new[] { "RteBswExclusiveAreaImpl", "RteExclusiveAreaImplementation", "RteComponentTypeCalibration" }, new[] { "RteBaseTypeMapping", "RteBswRequiredClientServerConnection", "RteExclusiveAreaImplMechanism" }, new int[0] },
            new object[] { "/AUTOSAR/EcucDefs/Rte", typeof(Internal.Plugin.Minimal.IRte_RteSwComponentInstance), new string[0], new[] { "RteSwComponentInstance" }, new[] { 1040 } },
        };

        /// <summary>
        /// The module's DefinitionRef, and any module definition found at it, decide which
        /// containers and parameters the exported configuration contains.
        /// </summary>
        [Theory]
        [MemberData(nameof(Variants))]
        public void TheModuleDefinitionChoosesTheWrapperVariant(string definition, Type definedBy, string[] present, string[] absent, int[] codes)
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            // Set before AddInstance runs, because AddInstance builds its definition paths from
            // this value.
            project.Rte.DefinitionRef.Value = definition;
            AddBsw(project, "Com");
            // Only rows with an interface build a definition; the others rely on the path alone.
            if (definedBy != null)
            {
                // Package EcucDefs under AUTOSAR with a module named Rte gives the path
                // /AUTOSAR/EcucDefs/Rte that the row sets as the definition.
                var definitions = new ARPackage("EcucDefs");
                ExampleProject.AddPackage(project.Root, "AUTOSAR").ArPackages.Add(definitions);
                var def = new EcucModuleDef("Rte");
                definitions.Elements.Add(def);
                // Module as wrapper base skips the members Module already implements, so only the
                // interface's own containers, parameters and references are declared.
                Declare(definedBy, typeof(Module), def.Containers, null);
            }

            // Two instances of one prototype: the wrapper keeps one.
            foreach (var name in codes.Any() ? new string[0] : new[] { "First", "Second" })
            {
                // Both names refer to Components[1], the second prototype of the example
                // composition, so the update must end with one instance for it.
                AddInstance(project, "RteSwComponentInstance", name, ("RteSoftwareComponentInstanceRef", project.RootComposition.SoftwareCompositionTref.Value.Components[1]));
            }

            // The result layer is not checked here; the expected codes show whether the update
            // ran.
            Run(project);

            // Names covers container and parameter definition names of the whole tree, but no
            // reference names.
            var names = Names(project.Rte.Containers).ToList();
            Assert.Equal(codes, Codes);
            Assert.All(present, n => Assert.Contains(n, names));
            Assert.All(absent, n => Assert.DoesNotContain(n, names));
            // Two instances remain in the success rows, the pair from the loop counting once next
            // to the other prototype's instance; the error row writes none.
            Assert.Equal(codes.Any() ? 0 : 2, names.Count(n => n == "RteSwComponentInstance"));
        }

        /// <summary>
        /// Preset instances that do not resolve, point to a non-prototype or duplicate another are
        /// dropped. New prototypes only get instances when their type has a behavior and is not the
        /// Rte's own.
        /// </summary>
        [Fact]
        public void OnlyResolvedUniqueAndRelevantInstancesRemain()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            var com = AddBsw(project, "Com");
            var composition = project.RootComposition.SoftwareCompositionTref.Value;
            // Added and then deleted, so a reference to it no longer resolves; the Stale instance
            // built on it disappears.
            var gone = new SwComponentPrototype("Gone");
            composition.Components.Add(gone);
            gone.Delete();
            // A second composition holding a prototype also named Controller: the Moved instance
            // points there and ends up re-pointed to /Components/EcuComposition/Controller.
            var oldComposition = new CompositionSwComponentType("OldComposition");
            ((ARPackage)composition.Owner).Elements.Add(oldComposition);
            oldComposition.Components.Add(new SwComponentPrototype("Controller"));
            // A port is referrable but not a prototype, so the NoPrototype instance built on it is
            // dropped.
            var port = new PortPrototype("NotAPrototype");
            composition.Ports.Add(port);
            // First and Second share a target and only Second remains in the expected result, so
            // of two presets for one prototype the later one is kept.
            foreach (var (name, target) in new[] { ("Stale", (IReferrable)gone), ("Moved", oldComposition.Components[0]), ("NoPrototype", port), ("First", composition.Components[1]), ("Second", composition.Components[1]) })
            {
                AddInstance(project, "RteSwComponentInstance", name, ("RteSoftwareComponentInstanceRef", target));
            }

            // Older refers to the Com implementation, Newer to a configuration named ComCfg; only
            // Newer remains, with /EcucValues/ComCfg as configuration ref.
            AddInstance(project, "RteBswModuleInstance", "Older", ("RteBswImplementationRef", com));
            AddInstance(project, "RteBswModuleInstance", "Newer", ("RteBswModuleConfigurationRef", new EcucModuleConfigurationValues("ComCfg")));
            // Has no reference at all and is not in the result.
            AddInstance(project, "RteBswModuleInstance", "Unresolved");
            // A type with no internal behavior; its prototype gets no instance.
            var noBehavior = new ApplicationSwComponentType("NoBehaviorType");
            ((ARPackage)composition.Owner).Elements.Add(noBehavior);
            composition.Components.Add(new SwComponentPrototype("NoBehavior", noBehavior));
            // Type whose behavior the Rte module's own implementation maps through a
            // SwcBswMapping; its prototype RteSwc gets no SWC instance, and the BSW instance MiRte
            // appears instead.
            var rteType = new ApplicationSwComponentType("RteType");
            ((ARPackage)composition.Owner).Elements.Add(rteType);
            rteType.InternalBehaviors.Add(new SwcInternalBehavior("IB_Rte"));
            rteType.Ports.Add(new PortPrototype("Port"));
            composition.Components.Add(new SwComponentPrototype("RteSwc", rteType));
            var rteImplementation = new BswImplementation("RteImpl");
            ((ARPackage)composition.Owner).Elements.Add(rteImplementation);
            rteImplementation.SwcBswMappingRef.Value = new SwcBswMapping("RteMapping") { SwcBehaviorRef = { Value = rteType.InternalBehaviors[0] } };
            // Makes RteImpl the implementation the Rte configuration describes, which is what
            // links RteType to the Rte.
            project.Rte.ModuleDescriptionRef.Value = rteImplementation;
            // A nested composition with a prototype of the controller type: both Sub and Inner get
            // instances, after the kept presets.
            var sub = new CompositionSwComponentType("SubComposition");
            ((ARPackage)composition.Owner).Elements.Add(sub);
            sub.Components.Add(new SwComponentPrototype("Inner", composition.Components[0].TypeTref.Value));
            composition.Components.Add(new SwComponentPrototype("Sub", sub));

            Run(project);

            IRte rte = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            // Moved stands for Controller and Second for the second prototype, so presets keep
            // their names and new instances follow in traversal order.
            Assert.Equal(new[] { "Moved", "Second", "Sub", "Inner" }, rte.RteSwComponentInstance.Select(i => i.GetName()));
            Assert.Equal("/Components/EcuComposition/Controller", rte.RteSwComponentInstance[0].RteSoftwareComponentInstanceRef);
            Assert.Equal(new[] { "Newer", "MiRte" }, rte.RteBswModuleInstance.Select(i => i.GetName()));
            Assert.Equal("/EcucValues/ComCfg", rte.RteBswModuleInstance[0].RteBswModuleConfigurationRef);
        }

        /// <summary>
        /// Each row: command line, whether the full update ran, whether instances were built, and
        /// the intervention enable ref expected afterwards.
        /// </summary>
        [Theory]
        [InlineData("", true, true, null)]
        [InlineData("RunnableTaskMappingOnly", false, true, "/Components/ControllerType/IB_ControllerType/Irv_Step")]
        [InlineData("InterventionOnly", false, false, null)]
        public void TheCommandLineModesSkipWhatTheCodeSays(string commandLine, bool full, bool instances, string enableRefAfter)
        {
            // The empty command line runs everything. RunnableTaskMappingOnly builds instances and
            // OS interaction but leaves out base types, exclusive areas, IRVs and component types.
            // InterventionOnly builds none of these.
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            AddBsw(project, "Com");
            IRte preset = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            // Exported before the run so the update meets an existing intervention container; only
            // RunnableTaskMappingOnly keeps its enable ref, the other two modes clear it to null.
            preset.RteIntervention.RteInterventionEnabled = false;
            preset.RteIntervention.RteInterventionServiceEnable.AddNew("Enable").DataElementRef = "/Components/ControllerType/IB_ControllerType/Irv_Step";
            EntityExport.Export(project.Rte, preset);

            Assert.Equal(FeatureResult.Success, Run(project, commandLine).Result);

            IRte rte = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            Assert.Equal(full, rte.RteBaseTypeMapping.Any());
            Assert.Equal(instances ? 2 : 0, rte.RteSwComponentInstance.Count);
            // Checks exclusive areas and IRVs together on one instance, both of which only the
            // full mode writes.
            Assert.Equal(full, rte.RteSwComponentInstance.Any(i => i.RteExclusiveAreaImplementation.Any() && i.RteInterrunableVariable.Any()));
            Assert.Equal(full, rte.RteSwComponentType.Any());
            // Trigger connections come with the instance pass, while the BSW exclusive area
            // implementations below need the full mode.
            Assert.Equal(instances, rte.RteBswModuleInstance.Any(m => m.RteBswRequiredTriggerConnection.Any()));
            Assert.Equal(full, rte.RteBswModuleInstance.Any(m => m.RteBswExclusiveAreaImpl.Any()));
            Assert.Equal(instances, rte.RteOsInteraction.Any());
            Assert.Equal(enableRefAfter, rte.RteIntervention.RteInterventionServiceEnable.Single().DataElementRef);
        }

        /// <summary>
        /// Two prototypes of one subcomposition reach the same inner prototype twice, which stops
        /// the update with an error.
        /// </summary>
        [Fact]
        public void APrototypeMetTwiceIsReportedAsDoubleMapping()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            var package = ExampleProject.AddPackage(project.Root, "Sub");
            var sub = new CompositionSwComponentType("SubComposition");
            package.Elements.Add(sub);
            // Inner uses the type of the first prototype of the root composition.
            sub.Components.Add(new SwComponentPrototype("Inner", project.RootComposition.SoftwareCompositionTref.Value.Components[0].TypeTref.Value));
            project.RootComposition.SoftwareCompositionTref.Value.Components.Add(new SwComponentPrototype("SubA", sub));
            project.RootComposition.SoftwareCompositionTref.Value.Components.Add(new SwComponentPrototype("SubB", sub));

            Assert.Equal(FeatureResult.Error, Run(project).Result);

            // Parent == null picks the single top-level message; the detail sits in its children.
            var error = MessageLog.Submitted.Single(m => m.Parent == null);
            Assert.Equal(1023, error.Message.MessageCode);
            Assert.Equal(new[] { 1039 }, error.Children.Select(c => c.Message.MessageCode));
            // The error leaves the Rte containers unwritten.
            Assert.Empty(project.Rte.Containers);
        }

        /// <summary>
        /// Each row gives the target config text, null for no file, and the exact codes logged in
        /// order.
        /// </summary>
        public static IEnumerable<object[]> TargetConfigs => new[]
        {
            new object[] { null, new[] { 1028 } },
            new object[] { "<Config name='Other'/>", new[] { 1029 } },
            new object[] { "<Config name='TargetConfig'><Node name='Other'/></Config>", new[] { 1029 } },
            new object[] { "<Config name='TargetConfig'><Node name='BaseTypes'><BaseType name='UInt8'><Property Name='ByteOrder'>LSB</Property></BaseType></Node></Config>", new[] { 1031, 1005 } },
        };

        [Theory]
        [MemberData(nameof(TargetConfigs))]
        public void TargetConfigErrorsStopTheUpdate(string xml, int[] codes)
        {
            // The null row passes an empty path so no file is read; the other rows write their XML
            // to a new temporary file.
            var project = new ExampleProject(xml == null ? string.Empty : WriteTargetConfig(xml));

            Assert.Equal(FeatureResult.Error, Run(project).Result);

            // Codes must match exactly, so no other message may be logged before the stop.
            Assert.Equal(codes, Codes);
            Assert.Empty(project.Rte.Containers);
            if (xml == null)
            {
                // With no path given, the message text contains this relative path.
                Assert.Contains(@"TargetModules\SrcFiles\Unknown\Unknown\TargetConfig.xml", MessageLog.Submitted[0].Message.GetMessageText());
            }
        }

        /// <summary>
        /// Unparsable numbers do not stop the update; they log warnings and fall back to default
        /// values.
        /// </summary>
        [Fact]
        public void ABadNumberInTheTargetConfigGivesAWarningAndTheDefault()
        {
            // Four bad values on UInt16 and a Char base type with no properties at all.
            var project = new ExampleProject(WriteTargetConfig("<Config name='TargetConfig'><Node name='BaseTypes'><BaseType name='UInt16'>"
                + "<Property Name='NumberOfBits'>-1</Property><Property Name='Min'>low</Property><Property Name='Max'>high</Property><Property Name='Alignment'>Odd</Property>"
                + "</BaseType><BaseType name='Char'/></Node></Config>"));
            // Kept names a type the config has, Gone a type it lacks; only Kept survives, and Char
            // gets no mapping of its own.
            IRte preset = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            preset.RteBaseTypeMapping.AddNew("Kept").RteTargetConfigTypeName = "UInt16";
            preset.RteBaseTypeMapping.AddNew("Gone").RteTargetConfigTypeName = "Float64";
            EntityExport.Export(project.Rte, preset);

            // Success in spite of the warnings, unlike the errors of
            // TargetConfigErrorsStopTheUpdate.
            Assert.Equal(FeatureResult.Success, Run(project).Result);

            // Three 1030 warnings for the four bad values.
            Assert.Equal(new[] { 1030, 1030, 1030 }, Codes);
            var mapping = WrapperCreator.CreateWrapper<IRte>(project.Rte).RteBaseTypeMapping.Single();
            Assert.Equal("Kept", mapping.GetName());
            // Expected fallbacks: 8 bits, double.MinValue and double.MaxValue as range, and -1
            // alignment.
            Assert.Equal(new object[] { "UInt16", 8L, double.MinValue, double.MaxValue, -1L }, new object[] { mapping.RteTargetConfigTypeName, mapping.RteBaseTypeNumberOfBits, mapping.RteBaseTypeMin, mapping.RteBaseTypeMax, mapping.RteBaseTypeAlignment });
        }

        /// <summary>
        /// Rows: preset counter ref, the counter ref expected afterwards, and the seconds per tick
        /// expected to be filled in. SystemCounter is kept with 0.001, while Ev_Wakeup is cleared
        /// together with the tick value.
        /// </summary>
        [Theory]
        [InlineData("/EcucValues/Os/SystemCounter", "/EcucValues/Os/SystemCounter", 0.001)]
        [InlineData("/EcucValues/Os/Ev_Wakeup", null, null)]
        public void TheOsInteractionFollowsTheOsModule(string counterRef, string counterRefAfter, double? secondsPerTick)
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            IRte preset = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            // First of two presets; only First remains, as the assertions show.
            var first = preset.RteOsInteraction.AddNew("First");
            first.RteOsCounterRef = counterRef;
            // Named OldName but pointing at Task_10ms; it is renamed after the task and its alarm
            // ref is replaced with Alarm_10ms.
            var renamed = first.RteUsedOsActivation.AddNew("OldName");
            renamed.RteActivationOsTaskRef = "/EcucValues/Os/Task_10ms";
            renamed.RteActivationOsAlarmRef = "/EcucValues/Os/Res_Scheduler";
            // Its task ref points at Res_Scheduler, and this activation is not in the result.
            first.RteUsedOsActivation.AddNew("NoTask").RteActivationOsTaskRef = "/EcucValues/Os/Res_Scheduler";
            preset.RteOsInteraction.AddNew("Second");
            EntityExport.Export(project.Rte, preset);

            Run(project);

            // Single: the Second preset was removed.
            var os = WrapperCreator.CreateWrapper<IRte>(project.Rte).RteOsInteraction.Single();
            Assert.Equal("First", os.GetName());
            Assert.Equal(new[] { "Task_10ms", "Task_Init" }, os.RteUsedOsActivation.Select(a => a.GetName()));
            // Task_Init comes out with no alarm ref.
            Assert.Equal(new[] { "/EcucValues/Os/Alarm_10ms", null }, os.RteUsedOsActivation.Select(a => a.RteActivationOsAlarmRef));
            Assert.Equal(counterRefAfter, os.RteOsCounterRef);
            Assert.Equal(secondsPerTick, os.RteOsCounterSecondsPerTicks);
        }

        /// <summary>
        /// Checks the event and wait point rules for one SWC instance, options read from the
        /// implementation's special data, exclusive areas, IRVs and component types.
        /// </summary>
        [Fact]
        public void SwcInstancesGetTheirMappingsWaitPointsOptionsAndCalibrations()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            var controller = (IAtomicSwComponentType)project.RootComposition.SoftwareCompositionTref.Value.Components[0].TypeTref.Value;
            var behavior = controller.InternalBehaviors[0];
            // With no IRVs on the behavior, the preset Irv_Old must end up removed.
            behavior.ImplicitInterRunnableVariables.Clear();
            // An event of the other component's behavior, used for a mapping that does not belong
            // to this instance.
            var monitorEvent = ((IAtomicSwComponentType)project.RootComposition.SoftwareCompositionTref.Value.Components[1].TypeTref.Value).InternalBehaviors[0].Events[0];
            // Wait point on the first runnable, waiting for the first event; it yields the
            // RteWaitPoint checked below.
            behavior.Runnables[0].WaitPoints.Add(new WaitPoint("WP", behavior.Events[0]));
            var implementation = new SwcImplementation("ControllerImpl");
            ((ARPackage)controller.Owner).Elements.Add(implementation);
            implementation.BehaviorRef.Value = behavior;
            // Special data group with gid edve:taggedStringValue carrying the two options; the
            // values are written as TRUE and false and are expected as true and false.
            var sd = implementation.AdminData.SetNew().Sdgs.AddNew();
            sd.Gid.Value = "edve:taggedStringValue";
            var entries = sd.SdgContents.SetNew().Sd;
            // Sets RteUsePtr2ArrayBaseType, which was not preset.
            entries.Add(new Sd { Gid = { Value = "RTE_PTR2ARRAYBASETYPE_PASSING" }, Value = { Value = "TRUE" } });
            // Overrides the preset RteGenerateAR32API = true set on the instance.
            entries.Add(new Sd { Gid = { Value = "RTE_AR32_API" }, Value = { Value = "false" } });

            IRte preset = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            var instance = preset.RteSwComponentInstance.AddNew("Controller");
            instance.RteSoftwareComponentInstanceRef = "/Components/EcuComposition/Controller";
            instance.RteGenerateAR32API = true;
            string step = behavior.Events[0].AUTOSARPathName;
            // Earlier and Later map the same event; only Later, the later one, remains.
            AddMapping(instance, "Earlier", step, "/EcucValues/Os/Task_10ms");
            AddMapping(instance, "Later", step, "/EcucValues/Os/Task_Init");
            // No task, a foreign event, and no event: these three mappings are all dropped.
            AddMapping(instance, "NoTask", step, null);
            AddMapping(instance, "OtherBehavior", monitorEvent.AUTOSARPathName, "/EcucValues/Os/Task_10ms");
            AddMapping(instance, "NoEvent", null, "/EcucValues/Os/Task_10ms");
            // A preset mechanism on an exclusive area that exists is kept, while EA_Old, which
            // matches no area, is dropped.
            var ea = instance.RteExclusiveAreaImplementation.AddNew("EA_ControllerType");
            ea.RteExclusiveAreaImplMechanism = EnumRteExclusiveAreaImplMechanism.OS_RESOURCE;
            instance.RteExclusiveAreaImplementation.AddNew("EA_Old");
            instance.RteInterrunableVariable.AddNew("Irv_Old");
            // CtControllerType refers to a real type and is kept. CtNoType refers to a package and
            // is dropped, and CtMonitorType is added.
            preset.RteSwComponentType.AddNew("CtControllerType").RteComponentTypeRef = controller.AUTOSARPathName;
            preset.RteSwComponentType.AddNew("CtNoType").RteComponentTypeRef = "/Components";
            EntityExport.Export(project.Rte, preset);

            Run(project);

            var rte = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            var updated = rte.RteSwComponentInstance[0];
            Assert.Equal(new[] { "Later" }, updated.RteEventToTaskMapping.Select(m => m.GetName()));
            // The wait point is named runnable_waitpoint, refers to the wait point by path, and
            // carries the event it waits for.
            Assert.Equal(new[] { "Step_WP", "/Components/ControllerType/IB_ControllerType/Step/WP", step },
                new[] { updated.RteWaitPoint.Single().GetName(), updated.RteWaitPoint[0].RteWaitPointRef, updated.RteWaitPoint[0].RteEventRef });
            Assert.True(updated.RteUsePtr2ArrayBaseType);
            Assert.False(updated.RteGenerateAR32API);
            Assert.Equal(EnumRteExclusiveAreaImplMechanism.OS_RESOURCE, updated.RteExclusiveAreaImplementation.Single().RteExclusiveAreaImplMechanism);
            Assert.Empty(updated.RteInterrunableVariable);
            Assert.Equal(new[] { "CtControllerType", "CtMonitorType" }, rte.RteSwComponentType.Select(t => t.GetName()));
            // Calibration entries get the prefix Ctc before the type short name.
            Assert.Equal(new[] { "CtcControllerType" }, rte.RteSwComponentType[0].RteComponentTypeCalibration.Select(c => c.GetName()));
        }

        /// <summary>
        /// Event mappings to another module's events are dropped, connections are renamed after
        /// their required element, stale ones are replaced, and a second run can add an instance
        /// for an unconfigured implementation.
        /// </summary>
        [Fact]
        public void BswModuleInstancesKeepTheirOwnEventMappingsAndConnections()
        {
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            var com = AddBsw(project, "Com");
            var det = AddBsw(project, "Det");
            // Removes the last configuration added, DetCfg, so Det has an implementation but no
            // configuration.
            project.ValueCollection.EcucValues.RemoveAt(project.ValueCollection.EcucValues.Count - 1);
            IRte preset = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            var instance = preset.RteBswModuleInstance.AddNew("MiComCfg");
            instance.RteBswImplementationRef = com.AUTOSARPathName;
            // Own refers to a Com event and is kept; Foreign refers to a Det event and is dropped.
            instance.RteBswEventToTaskMapping.AddNew("Own").RteBswEventRef = com.BehaviorRef.Value.Events[0].AUTOSARPathName;
            instance.RteBswEventToTaskMapping.AddNew("Foreign").RteBswEventRef = det.BehaviorRef.Value.Events[0].AUTOSARPathName;
            // Renamed to Det_ReportError, with its provided ref kept.
            var renamed = instance.RteBswRequiredClientServerConnection.AddNew("OldName");
            renamed.RteBswRequiredClientServerEntryRef = "/BswCom/Com/Det_ReportError";
            renamed.RteBswProvidedClientServerEntryRef = "/BswDet/Det/Det_ReportError";
            // Refers to Det's path instead of Com's Tick, and is replaced by a connection named
            // Tick.
            instance.RteBswRequiredTriggerConnection.AddNew("Obsolete").RteBswRequiredTriggerRef = "/BswDet/Det/Tick";
            EntityExport.Export(project.Rte, preset);

            Run(project);
            var rte = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            // Second run over the containers of the first, with SkipProcessingBswImplementations
            // set to false, which adds MiDet for the unconfigured Det implementation.
            Run(project, string.Empty, new BswPluginArgument("SkipProcessingBswImplementations", "false"));
            var withUnreferenced = WrapperCreator.CreateWrapper<IRte>(project.Rte);

            var updated = rte.RteBswModuleInstance.Single();
            Assert.Equal(new[] { "Own" }, updated.RteBswEventToTaskMapping.Select(m => m.GetName()));
            Assert.Equal(new[] { "Det_ReportError" }, updated.RteBswRequiredClientServerConnection.Select(c => c.GetName()));
            Assert.Equal("/BswDet/Det/Det_ReportError", updated.RteBswRequiredClientServerConnection[0].RteBswProvidedClientServerEntryRef);
            Assert.Equal(new[] { "Tick" }, updated.RteBswRequiredTriggerConnection.Select(c => c.GetName()));
            Assert.Equal(new[] { "MiComCfg", "MiDet" }, withUnreferenced.RteBswModuleInstance.Select(i => i.GetName()));
            Assert.Equal(det.AUTOSARPathName, withUnreferenced.RteBswModuleInstance[1].RteBswImplementationRef);
        }

        /// <summary>
        /// Each access builds a new component, so no controller state carries over between calls.
        /// </summary>
        private static IRteGenerationController Controller => new RteGenerationControllerComponent().RteGenerationController;

        /// <summary>
        /// ToList takes a snapshot, so a later Clear does not empty a sequence already obtained.
        /// </summary>
        private static IEnumerable<int> Codes => MessageLog.Submitted.Select(m => m.Message.MessageCode).ToList();

        private static FeatureResultLayer Run(ExampleProject project, string commandLine = "", params IBswPluginArgument[] arguments)
        {
            // Both static collections are cleared first, so Codes and the returned layer belong to
            // this run only.
            MessageLog.Clear();
            FeatureResultLayer.Closed.Clear();
            var input = project.CreateInput();
            input.CommandLine = commandLine;
            input.Arguments = arguments;
            Controller.UpdateRteConfiguration(input);
            // The layer closed last by the update is the one whose Result the tests check.
            return FeatureResultLayer.Closed.Last();
        }

        // BSW module <name> with an exclusive area, an event and one required entry of each connection kind; configured by "<name>Cfg".
        private static BswImplementation AddBsw(ExampleProject project, string name)
        {
            // The package name gives paths such as /BswCom/Com/... for the description and
            // /BswCom/ComImpl for the implementation.
            var package = ExampleProject.AddPackage(project.Root, "Bsw" + name);
            var description = new BswModuleDescription(name);
            package.Elements.Add(description);
            var behavior = new BswInternalBehavior("IB");
            description.InternalBehaviors.Add(behavior);
            var entity = new BswModuleEntity(name + "_MainFunction");
            behavior.Entitys.Add(entity);
            // One timing event on the main function; its path is what event mappings refer to.
            behavior.Events.Add(new BswTimingEvent("TE_Main", entity, 0.01));
            behavior.ExclusiveAreas.Add(new ExclusiveArea("EA_" + name));
            description.RequiredClientServerEntrys.Add(new BswModuleClientServerEntry("Det_ReportError"));
            description.RequiredModeGroups.Add(new ModeDeclarationGroupPrototype("EcuMode"));
            description.RequiredTriggers.Add(new Trigger("Tick"));
            description.RequiredDatas.Add(new VariableDataPrototype("Speed"));
            var implementation = new BswImplementation(name + "Impl");
            package.Elements.Add(implementation);
            implementation.BehaviorRef.Value = behavior;
            // The configuration is named name+Cfg and defined at /AUTOSAR/EcucDefs/name.
            var configuration = new EcucModuleConfigurationValues(name + "Cfg", "/AUTOSAR/EcucDefs/" + name);
            configuration.ModuleDescriptionRef.Value = implementation;
            ((ARPackage)project.Rte.Owner).Elements.Add(configuration);
            // Registering it in the value collection is what lets the update find it;
            // BswModuleInstancesKeepTheirOwnEventMappingsAndConnections removes it again to get an
            // unconfigured module.
            project.ValueCollection.AddModule(configuration);
            return implementation;
        }

        /// <summary>
        /// Adds a raw container under the Rte configuration, bypassing the wrapper so unresolved or
        /// duplicate references can be set up.
        /// </summary>
        private static void AddInstance(ExampleProject project, string definition, string name, params (string Definition, IReferrable Target)[] references)
        {
            // The definition path follows the current DefinitionRef, so it must be called after
            // the test changes it.
            var container = new EcucContainerValue(name, project.Rte.DefinitionRef.Value + "/" + definition);
            foreach (var (definitionName, target) in references)
            {
                // Each reference definition is nested under the container's definition, e.g.
                // .../RteSwComponentInstance/RteSoftwareComponentInstanceRef.
                container.ReferenceValues.Add(new EcucReferenceValue(container.DefinitionRef.Value + "/" + definitionName, target));
            }

            project.Rte.Containers.Add(container);
        }

        /// <summary>
        /// A null event or task ref leaves that field unset, which is the case the update is
        /// expected to drop.
        /// </summary>
        private static void AddMapping(IRteSwComponentInstance instance, string name, string eventRef, string taskRef)
        {
            var mapping = instance.RteEventToTaskMapping.AddNew(name);
            mapping.RteEventRef = eventRef;
            mapping.RteMappedToTaskRef = taskRef;
        }

        // Declares in a module definition what the wrapper interface maps: its containers, parameters and references.
        private static void Declare(Type itf, Type wrapperBase, IList<IEcucContainerDef> containers, EcucContainerDef self)
        {
            // The interface and all interfaces it extends, skipping any that wrapperBase already
            // implements; each of their properties becomes one definition.
            foreach (var p in new[] { itf }.Concat(itf.GetInterfaces()).Where(i => !i.IsAssignableFrom(wrapperBase)).SelectMany(i => i.GetProperties()))
            {
                // Collection properties are declared by their element type, so a list of
                // containers declares a container.
                var item = p.PropertyType.IsGenericType ? p.PropertyType.GetGenericArguments()[0] : p.PropertyType;
                // Container types recurse into SubContainers with ContainerBase as base. The other
                // properties become references when their name ends in Ref, and parameters
                // otherwise, on self; self is null at the top level.
                if (typeof(IModuleContainer).IsAssignableFrom(item))
                {
                    var container = new EcucContainerDef(p.Name);
                    containers.Add(container);
                    Declare(item, typeof(ContainerBase), container.SubContainers, container);
                }
                else
                {
                    (p.Name.EndsWith("Ref") ? self.References : self.Parameters).Add(new EcucCommonAttributes(p.Name));
                }
            }
        }

        /// <summary>
        /// Recursive flattening: the short name of each container's definition, then its
        /// parameters' definition names, then the same for its subcontainers.
        /// </summary>
        private static IEnumerable<string> Names(IEnumerable<IEcucContainerValue> containers) => containers.SelectMany(c => new[] { EcucDefinitions.ShortName(c.DefinitionRef.Value) }
            .Concat(c.ParameterValues.Select(v => EcucDefinitions.ShortName(v.DefinitionRef.Value))).Concat(Names(c.SubContainers)));

        private static string WriteTargetConfig(string xml)
        {
            // A new GUID directory per call gives each written config its own path.
            string path = Path.Combine(Path.GetTempPath(), "RteConfigurationUpdateTests", Guid.NewGuid().ToString("N"), "TargetConfig.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, xml);
            return path;
        }
    }
}
