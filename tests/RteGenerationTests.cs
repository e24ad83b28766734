/*
 * Tests the RTE generation controller one stage at a time against an example project. The stages
 * are starting a run and checking the output folder, progress reporting, writing a generator's
 * code view back into the Os, Rte and NvM configuration, wrapping the Rte configuration for the
 * generator, converting generator messages, and writing two XML description files. The tests that
 * check messages read the static MessageLog, so they clear it first and rely on the "Host"
 * collection to run them one after another. The private Generation class builds a project with two
 * component instances, an empty code view and an Rte view, and its Export passes them all through
 * RteInfoExport. Private static members of RteGenerationControllerPart are reached through
 * reflection.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using RteExample;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.Variables;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Exceptions;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.Components.RteGenerationController.ExportedTypes.Options;
    using torneTec.SystemDesk.Components.RteGenerationController.Internal;
    using torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo;
    using torneTec.SystemDesk.Components.RteGenerationController.Messages;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Core.Enumerations;
    using torneTec.SystemDesk.DomainDialogs.EcuConfiguration.RteConfiguration;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
    using Xunit;
    using Gen = torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
    using GenMessages = torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Messages;

    // Under Mono the generation stops at the WPF wait cursor (first line of GenerateCodeInternal), so Run is tested up to
    // there; what follows it is tested on its own: the write-back of a code view (RteInfoExport), the generator's view of
    // the configuration (RteTlView*), the message converter with the part's link encoder, and the two description files.
    [Collection("Host")]
    public class RteGenerationTests
    {
        /// <summary>
        /// Prefix of the Os container references that the export writes and the asserts expect, so
        /// a name like "Task_10ms" is compared as "/EcucValues/Os/Task_10ms".
        /// </summary>
        private const string Os = "/EcucValues/Os/";

        /// <summary>
        /// Runs the public entry point against an output folder that does not exist yet, and checks
        /// what the run leaves behind when it stops early.
        /// </summary>
        [Fact]
        public void StartRTEGenerationCreatesTheOutputFolderAndStopsAtTheWaitCursor()
        {
            // MessageLog is static and shared, so it is cleared first. Otherwise index-based
            // checks such as Submitted[1] would see messages from earlier tests.
            MessageLog.Clear();
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            // NewFolder creates a unique parent, but the "out" folder below it is not created
            // here, so its existence afterwards proves the run created it.
            string folder = Path.Combine(NewFolder(), "out");
            // Captured so the test can prove the run restores the current directory even though it
            // stopped before generating.
            string cwd = Directory.GetCurrentDirectory();

            // Input points the working directory at the new folder and turns interactive mode off,
            // so no question can block the run.
            IPluginResults results = new RteGenerationControllerComponent().RteGenerationController.StartRTEGeneration(Input(project, folder, false));

            Assert.True(Directory.Exists(folder));
            // The folder is empty because the run stopped before writing anything, while the
            // platform description path is still listed as an artifact below.
            Assert.Empty(Directory.GetFileSystemEntries(folder));
            Assert.Equal(cwd, Directory.GetCurrentDirectory());
            Assert.Equal(new[] { Path.Combine(folder, "Rte_PlatformDescription.xml") }, results.GeneratedArtifactFiles);
            // Exactly three messages in this order; the second one's text names PresentationCore,
            // the WPF assembly behind the wait cursor.
            Assert.Equal(new[] { 1010, 1005, 1001 }, MessageLog.Submitted.Select(m => m.Message.MessageCode));
            Assert.Contains("PresentationCore", MessageLog.Submitted[1].Message.GetMessageText());
            // The closing message carries the finish text as its only parameter, which here
            // reports errors.
            Assert.Equal("RTE generation finished with errors.", MessageLog.Submitted[2].Message.Parameters.Single().ToString());
        }

        // The folder checks before generation: a missing folder is asked for (the question's default No cancels), a folder
        // that cannot be created gives 1017 and one that cannot be written gives 1018, shown as a dialog when interactive.
        // The probe is blocked by a directory named like it, as the tests may run with rights that ignore read-only folders.
        [Theory]
        [InlineData("missing", true, new[] { 1010, 1008, 1009 }, 1)]
        [InlineData("uncreatable", false, new[] { 1010, 1017 }, 0)]
        [InlineData("unwritable", false, new[] { 1010, 1018 }, 0)]
        [InlineData("unwritable", true, new[] { 1010, 1018 }, 1)]
        public void RunChecksTheOutputFolderBeforeGenerating(string folderState, bool interactive, int[] codes, int displayed)
        {
            // The same static log is cleared so that Submitted[1] is the folder message of this
            // run.
            MessageLog.Clear();
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            string folder = Path.Combine(NewFolder(), "out");
            // For "uncreatable" an ordinary file named "file" sits where a parent directory would
            // be needed, so creating ".../file/out" must fail.
            if (folderState == "uncreatable")
            {
                File.WriteAllText(Path.GetDirectoryName(folder) + "/file", string.Empty);
                folder = Path.GetDirectoryName(folder) + "/file/out";
            }
            else if (folderState == "unwritable")
            {
                // For "unwritable" the folder exists before the run, and a directory occupies the
                // name the write probe uses.
                Directory.CreateDirectory(Path.Combine(folder, "Rte_dummy.h"));
            }

            // Calls Run directly with the folder, ECU and Rte module, skipping the setup that
            // StartRTEGeneration does before it.
            new RteGenerationControllerComponent().RteGenerationController.Run(Input(project, folder, interactive), folder, project.Ecu, project.Rte, interactive);

            Assert.Equal(codes, MessageLog.Submitted.Select(m => m.Message.MessageCode));
            // Submitted[1] is the folder message in every row; it is displayed once only when the
            // run is interactive.
            Assert.Equal(displayed, MessageLog.Submitted[1].DisplayCount);
            // Only the "unwritable" row created the folder beforehand. In the "missing" row the
            // default No declines creation, and in the "uncreatable" row creation fails, so the
            // folder is absent in both.
            Assert.Equal(folderState == "unwritable", Directory.Exists(folder));
            if (folderState == "missing")
            {
                // The question about a missing folder defaults to No, which is why a
                // non-interactive answer would cancel rather than create.
                Assert.Equal(DialogResultCode.No, MessageLog.Submitted[1].DefaultButton);
            }
        }

        // The stages of a generation run: info messages and progress through the plug-in input (the generator's per-module
        // progress scaled into 45..90), the output folder as a link first; Finish tells whether the read-back was reached.
        [Fact]
        public void ProgressReportsTheStagesThroughThePluginInput()
        {
            // Clears the shared log so that Submitted[0] is the first stage message.
            MessageLog.Clear();
            var input = new BswPluginInput();
            // Progress is reported into this input, whose ReportedProgress list the asserts read
            // back.
            var progress = new RteGenerationProgress(input);
            progress.StartRteView();
            progress.StartCodeView();
            // At 50 per cent of module Rte the value lands halfway through the 45..90 band: 45 +
            // 0.5 × 45 = 67.5, reported as 67.
            progress.StartTLForModule("Rte", 50);
            progress.StartDDExtractor();

            // True because StartDDExtractor, the read-back stage, ran before Finish.
            Assert.True(progress.Finish());
            // Six progress values from these calls, increasing from 5 to 100; the fourth, 67, is
            // the module report whose text is checked next.
            Assert.Equal(new[] { 5, 10, 30, 67, 90, 100 }, input.ReportedProgress.Select(p => p.Value));
            Assert.Equal("Generating C code for module Rte ...", input.ReportedProgress[3].Key);
            // The first message is 1007, whose first parameter is a URL link with the current
            // directory as its value.
            Assert.Equal((1007, LinkType.URL, Directory.GetCurrentDirectory()), (MessageLog.Submitted[0].Message.MessageCode, MessageLog.Submitted[0].Message.Parameters[0].LinkType, MessageLog.Submitted[0].Message.Parameters[0].Value));
            // After the link message come exactly four 1001 info messages.
            Assert.Equal(Enumerable.Repeat(1001, 4), MessageLog.Submitted.Skip(1).Select(m => m.Message.MessageCode));
        }

        /// <summary>
        /// Builds a code view with one counter, event, resource, task and alarm, then checks what
        /// the export writes into the Os module and the Rte configuration.
        /// </summary>
        [Fact]
        public void ExportWritesTheOsObjectsOfTheCodeViewIntoTheOsAndRteConfiguration()
        {
            var g = new Generation();
            // The code view gives no counter type; the export still writes HARDWARE, with the
            // maximum 1000 and 0.0001 seconds per tick.
            var counter = new DDCounterID { Name = "Rte_Counter", MaxAllowedValue = 1000, MinCycle = 1, TicksPerbase = 1, SecondsPerTick = 0.0001 };
            var osEvent = new DDEventID { Name = "Rte_Ev_Step", Description = "Step" };
            // Ties the Os event to Controller's TE_Step event, which lets the export fill that
            // event mapping's RteUsedOsEventRef.
            osEvent.RelatedRteEvent.Add(new RteViewEvent { Swc = g.Swc("Controller"), SystemDeskEntity = g.Find("TE_Step") });
            var resource = new DDResourceID { Name = "Rte_Res", ResourceProperty = ResourceProperty.STANDARD };
            // Activation 2 reaches OsTaskActivation unchanged.
            var task = new DDTaskID { Name = "Task_10ms", Activation = 2 };
            task.EventRef.Add(osEvent);
            task.ResourceRef.Add(resource);
            g.CodeView.Counters[counter.Name] = counter;
            g.CodeView.Events[osEvent.Name] = osEvent;
            g.CodeView.Resources[resource.Name] = resource;
            g.CodeView.Tasks[task.Name] = task;
            // An alarm that activates Task_10ms on Rte_Counter. It becomes an OsAlarmActivateTask
            // entry, and its path is also recorded on the Rte side's Task_10ms activation.
            g.CodeView.Alarms["Rte_Alarm"] = new DDAlarmID { Name = "Rte_Alarm", Counter = counter, Action = AlarmAction.TASK_ACTIVATION, Task = task };
            // An Os event that the code view does not contain; it is missing from the Os events
            // after export.
            g.Project.Os.Containers.Add(new EcucContainerValue("Rte_Stale", ExampleProject.OsDef + "/OsEvent"));
            // Monitor's mapping points to Ev_Wakeup, which no code-view event relates to Monitor.
            // After export this reference is null, while the Ev_Wakeup container still exists.
            g.Rte.RteSwComponentInstance[1].RteEventToTaskMapping[0].RteUsedOsEventRef = Os + "Ev_Wakeup";
            // A wait point event reaches the instance's wait points, past one without an event; an instance whose
            // component does not resolve is passed over.
            osEvent.RelatedRteEvent.Add(new RteDataReceivedEvent { Swc = g.Swc("Controller"), SystemDeskEntity = g.Find("TE_Step"), WaitPoint = new Gen.RteView.Runnables.RteWaitPoint() });
            g.Rte.RteSwComponentInstance[0].RteWaitPoint.AddNew("NoEvent");
            g.Rte.RteSwComponentInstance[0].RteWaitPoint.AddNew("WP").RteEventRef = g.Find("TE_Step").AUTOSARPathName;
            // An instance whose prototype path names nothing in the project; the export must run
            // past it without failing.
            g.Rte.RteSwComponentInstance.AddNew("Gone").RteSoftwareComponentInstanceRef = "/Components/EcuComposition/Gone";

            // Writes the whole code view back in one call.
            g.Export();

            // A typed view over the Os module after export, used for the asserts below.
            IOs os = WrapperCreator.CreateWrapper<IOs>(g.Project.Os);
            Assert.Equal(new[] { "Ev_Wakeup", "Rte_Ev_Step" }, os.OsEvent.Select(e => e.GetName()));
            IOsTask task10ms = os.OsTask.GetContainerByName("Task_10ms");
            // Task_10ms lists Ev_Wakeup before Rte_Ev_Step, and both are written as full Os paths.
            Assert.Equal(new[] { Os + "Ev_Wakeup", Os + "Rte_Ev_Step" }, task10ms.OsTaskEventRef);
            Assert.Equal(new[] { Os + "Rte_Res" }, task10ms.OsTaskResourceRef);
            Assert.Equal(2, task10ms.OsTaskActivation);
            IOsCounter osCounter = os.OsCounter.GetContainerByName("Rte_Counter");
            // The counter type is HARDWARE although the code view never set a type.
            Assert.Equal((1000L, EnumOsCounterType.HARDWARE, (double?)0.0001), (osCounter.OsCounterMaxAllowedValue, osCounter.OsCounterType, osCounter.OsSecondsPerTick));
            IOsAlarm alarm = os.OsAlarm.GetContainerByName("Rte_Alarm");
            Assert.Equal(Os + "Rte_Counter", alarm.OsAlarmCounterRef);
            Assert.Equal(Os + "Task_10ms", alarm.OsAlarmAction.OsAlarmActivateTask.Single().OsAlarmActivateTaskRef);

            IRte rte = WrapperCreator.CreateWrapper<IRte>(g.Project.Rte);
            // The first Os interaction receives the counter path and its seconds per tick.
            Assert.Equal(Os + "Rte_Counter", rte.RteOsInteraction[0].RteOsCounterRef);
            Assert.Equal(0.0001, rte.RteOsInteraction[0].RteOsCounterSecondsPerTicks);
            // The alarm lands on the existing Task_10ms activation, the only one Generation
            // created.
            Assert.Equal(Os + "Rte_Alarm", rte.RteOsInteraction[0].RteUsedOsActivation[0].RteActivationOsAlarmRef);
            Assert.Equal(Os + "Rte_Ev_Step", rte.RteSwComponentInstance[0].RteEventToTaskMapping[0].RteUsedOsEventRef);
            // The wait point without an event stays null, and the one referring to TE_Step gets
            // the Os event.
            Assert.Equal(new[] { null, Os + "Rte_Ev_Step" }, rte.RteSwComponentInstance[0].RteWaitPoint.Select(w => w.RteOsEventRef));
            Assert.Null(rte.RteSwComponentInstance[1].RteEventToTaskMapping[0].RteUsedOsEventRef);
        }

        // A spinlock protection links the exclusive area and the inter-runnable variable to the Os resource; any other
        // protection clears the link.
        [Fact]
        public void ExportLinksProtectedExclusiveAreasAndInterRunnableVariablesToTheirOsResource()
        {
            // Both protections point to the same resource, so only the protection kind decides
            // whether a link is written.
            var g = new Generation();
            var spinlock = new DDResourceID { Name = "Rte_Spinlock", ResourceProperty = ResourceProperty.STANDARD };
            g.CodeView.Resources[spinlock.Name] = spinlock;
            // Controller is protected by spinlock and Monitor by interrupt blocking; both start
            // with links to Res_Scheduler from Generation.
            foreach (var (instance, kind) in new[] { ("Controller", ProtectionMechanismKindEnum.SpinlockProtection), ("Monitor", ProtectionMechanismKindEnum.InterruptBlocking) })
            {
                var protection = new DDProtectionMechanismID { SwcRef = g.Swc(instance), ProtectionMechanismKind = kind, ResourceRef = spinlock };
                string type = instance + "Type";
                // The exclusive area is found by its component type's name, "EA_ControllerType" or
                // "EA_MonitorType", the same names Generation referenced.
                protection.ProtectedObjects.Add(new RteExclusiveArea { SystemDeskEntity = g.Find("EA_" + type) });
                // Each instance's inter-runnable variable is named after its runnable, Step or
                // Check.
                protection.ProtectedObjects.Add(new RteIrvPort { SystemDeskEntity = g.Find(instance == "Controller" ? "Irv_Step" : "Irv_Check") });
                g.CodeView.ProtectionMechanisms.Add(protection);
            }

            g.Export();

            IRte rte = WrapperCreator.CreateWrapper<IRte>(g.Project.Rte);
            // Index 0 is Controller, because Generation adds Controller before Monitor.
            Assert.Equal(Os + "Rte_Spinlock", rte.RteSwComponentInstance[0].RteExclusiveAreaImplementation[0].RteExclusiveAreaOsResourceRef);
            Assert.Equal(Os + "Rte_Spinlock", rte.RteSwComponentInstance[0].RteInterrunableVariable[0].RteIrvOsResourceRef);
            // Monitor's preset Res_Scheduler links are cleared rather than kept.
            Assert.Null(rte.RteSwComponentInstance[1].RteExclusiveAreaImplementation[0].RteExclusiveAreaOsResourceRef);
            Assert.Null(rte.RteSwComponentInstance[1].RteInterrunableVariable[0].RteIrvOsResourceRef);
        }

        // The generated C files (not templates, not other files) become the artifacts of the Rte implementation, a template
        // file that of a template implementation of its component (when the option asks for it), and the RAM/ROM symbols
        // of the generated NV blocks reach the Rte allocation and the NvM block descriptor.
        [Fact]
        public void ExportRecordsTheGeneratedFilesAndTheNvBlockSymbols()
        {
            // Checks the files and NV symbols that the export records in the project.
            var g = new Generation();
            // Six files for module Rte. Only Rte.c, Rte.h and Rte_Type.h are expected as
            // artifacts: RteIv.xml is neither C source nor header, and the two template files are
            // handled apart.
            g.CodeView.Codefiles["Rte"] = new[] { "Rte.c", "Rte.h", "Rte_Type.h", "RteIv.xml", "UnknownType_template.c", "ControllerType_template.c" }.ToDictionary(f => f, f => new XmlDocument());
            // Without this option no template implementation would be written for
            // ControllerType_template.c.
            g.Rte.RteGeneration.RteGenerateSwcTemplateImplementation = true;
            // Registers ControllerType in the Rte view, so ControllerType_template.c finds its
            // component while UnknownType_template.c finds none.
            g.RteView.Ecu.SoftwareComponents.Add(new RteSwc { SwcTypeName = "ControllerType", SystemDeskEntity = g.Find("ControllerType") });
            // Memory mapping is enabled so the VAR_INIT class is recorded as a memory section of
            // the implementation.
            g.Rte.RteGeneration.RteMemoryMappingEnabled = true;
            var init = new SwAddrMethod("VAR_INIT");
            // Section "VAR" with postfix "INIT" is written onto the SwAddrMethod as section type
            // VAR and initialization policy "INIT".
            g.CodeView.VariableClasses["VAR_INIT"] = new DDVariableClassID { SectionName = "VAR", SectionPostfix = "INIT", Module = "Rte", InitAtDefinition = true, SwAddrMethod = new RteSwAddrMethod { SystemDeskEntity = init } };
            // The key matches the last segment of Controller's NvRAM allocation reference,
            // NvBlock_Controller.
            g.CodeView.NvBlocks["NvBlock_Controller"] = new NvBlockInfo { RamBlock = new NvBlockVariable { Name = "Rte_NvRam_Controller" }, RomBlock = new NvBlockVariable { Name = "Rte_NvRom_Controller" } };

            g.Export();
            // A second export; the Single() checks below prove that it adds no second code
            // descriptor, template or memory section.
            g.Export();

            // FindInEcu also asserts that exactly one "Impl_Rte" exists after the two exports.
            ISwcImplementation implementation = FindInEcu<ISwcImplementation>(g, "Impl_Rte");
            Assert.Equal("SystemDesk", implementation.UsedCodeGenerator.Value);
            var code = implementation.CodeDescriptors.Single();
            Assert.Equal("GeneratedFiles", code.ShortName.Value);
            // Sources are categorised SWSRC and headers SWHDR, in the order the files were given.
            Assert.Equal(new[] { "Rte.c:SWSRC", "Rte.h:SWHDR", "Rte_Type.h:SWHDR" }, code.ArtifactDescriptors.Select(a => a.ShortLabel.Value + ":" + a.Category.Value));
            // The artifact's file URI ends with the file name; only its ending is checked.
            Assert.EndsWith("Rte.c", code.ArtifactDescriptors[0].EngineeringObjectFileUris.Single());
            Assert.Equal("VAR_INIT", implementation.ResourceConsumption.Value.MemorySections.Single().ShortName.Value);
            Assert.Equal((MemorySectionTypeEnum.VAR, "INIT"), (init.SectionType.Value, init.SectionInitializationPolicy.Value));

            // Searched in the whole project, because the template implementation is placed in its
            // own package rather than under the ECU.
            IImplementation template = g.Project.Root.GetTypeFromSubtree<IImplementation>(int.MaxValue).Single(i => i.ShortName.Value == "Impl_TemplateControllerType");
            Assert.Equal("Template_Implementations", ((IReferrable)template.Owner).ShortName.Value);
            // The single template artifact is a source file in the SWCTemplate domain.
            Assert.Equal("ControllerType_template.c:SWSRC:SWCTemplate", string.Join(",", template.CodeDescriptors.Single().ArtifactDescriptors.Select(a => a.ShortLabel.Value + ":" + a.Category.Value + ":" + a.Domain.Value)));

            // Controller's allocation now holds the RAM and ROM symbol names of its NV block.
            IRteNvRamAllocation allocation = WrapperCreator.CreateWrapper<IRte>(g.Project.Rte).RteSwComponentInstance[0].RteNvRamAllocation[0];
            Assert.Equal(("Rte_NvRam_Controller", "Rte_NvRom_Controller"), (allocation.RteNvmRamBlockLocationSymbol, allocation.RteNvmRomBlockLocationSymbol));
            // Only NvMBlock_Controller exists in the NvM module, so the descriptor that receives
            // the same symbols is unique.
            INvMBlockDescriptor descriptor = WrapperCreator.CreateWrapper<INvM>(g.NvM).NvMBlockDescriptor.Single();
            Assert.Equal(("Rte_NvRam_Controller", "Rte_NvRom_Controller"), (descriptor.NvMRamBlockDataAddress, descriptor.NvMRomBlockDataAddress));
        }

        /// <summary>
        /// Sets Rte options through the configuration wrapper, then checks the generator-side
        /// values that RteTlViewConfigWrapper derives from them.
        /// </summary>
        [Fact]
        public void TlViewConfigWrapperGivesTheGeneratorTheRteConfiguration()
        {
            var g = new Generation();
            IRte rte = g.Rte;
            // Each configuration enum maps to its generator counterpart; for example Client_server
            // becomes ClientServer.
            rte.RteGeneration.RteGenerationMode = EnumRteGenerationMode.Client_server;
            rte.RteGeneration.RteCalibrationSupport = EnumRteCalibrationSupport.None;
            rte.RteGeneration.RteOptimizationMode = EnumRteOptimizationMode.Speed;
            rte.RteGeneration.RteSimulationLogging = EnumRteSimulationLogging.Enabled;
            // The boolean VFB trace flag shows up as the number 1 on the generator side.
            rte.RteGeneration.RteVfbTraceEnabled = true;
            IRteOsInteraction osInteraction = rte.RteOsInteraction[0];
            osInteraction.RteUsedOsActivation[0].RteExpectedTaskType = EnumRteExpectedTaskType.ECC2;
            // RTE_TASK_PERIODIC appears to the generator as AutoDetection, while ECC2 keeps its
            // name.
            osInteraction.RteUsedOsActivation.AddNew("Task_Init").RteExpectedTaskType = EnumRteExpectedTaskType.RTE_TASK_PERIODIC;
            // A second Os interaction; the wrapper's activations are those of the first one, so
            // this one does not appear.
            rte.RteOsInteraction.AddNew("Ignored");
            rte.RteIntervention.RteInterventionEnabled = true;
            // Intervention settings become the generator's test settings, and modePoint becomes
            // ModeSwitchNotification.
            IRteInterventionPoint point = rte.RteIntervention.RteInterventionPoint.AddNew("Point");
            point.RteInterventionPointKind = EnumRteInterventionPointKind.modePoint;
            IRteInterventionService service = rte.RteIntervention.RteInterventionService.AddNew("Service");
            service.RteInterventionServiceBehavior = EnumRteInterventionServiceBehavior.immediately;
            service.RteInterventionPointRef.Add(point.ToString());
            // A reference to a point that does not exist; the service ends up with only the one
            // point that resolves.
            service.RteInterventionPointRef.Add(point + "_Missing");
            // An enable reference that resolves to nothing gives an empty port name and a null
            // entity rather than an error.
            service.RteInterventionServiceEnableRef = "/EcucValues/Rte/RteIntervention/MissingEnable";
            service.RteInterventionServiceInput.NullableChoiceRteInterventionServiceInput = EnumRteInterventionServiceInput.DataAccessPoint;
            // Supplies the active project that the wrapper needs to resolve references.
            var projectManager = new ProjectManager { ActiveProject = g.Project.Project };

            var config = new RteTlViewConfigWrapper(projectManager, rte, null);

            Gen.IRteGeneration generation = config.RteGeneration;
            Assert.Equal((Gen.EnumRteGenerationMode.ClientServer, Gen.EnumRteCalibrationSupport.None, Gen.EnumRteOptimizationMode.Speed, Gen.EnumRteSimulationLogging.Enabled, 1L),
                (generation.RteGenerationMode, generation.RteCalibrationSupport, generation.RteOptimizationMode, generation.RteSimulationLogging, generation.RteVfbTrace));
            Assert.Equal(new[] { "ECC2", "AutoDetection" }, config.RteOsInteraction.RteUsedOsActivation.Select(a => a.RteExpectedTaskType.ToString()));
            // Writing through the wrapper changes the underlying Rte configuration, as the next
            // assert reads it back.
            config.RteOsInteraction.RteOsCounterRef = Os + "SystemCounter";
            Assert.Equal(Os + "SystemCounter", osInteraction.RteOsCounterRef);
            // RteInterventionEnabled is reported as RteTestSupportEnabled.
            Assert.True(config.RteTest.RteTestSupportEnabled);
            Assert.Equal(Gen.TestPointServiceKind.ModeSwitchNotification, config.RteTest.RteTestPoints.Single().Kind);
            Gen.IRteTestService testService = config.RteTest.RteTestServices.Single();
            Assert.Equal(("Service", Gen.TestPointServiceBehavoir.immediate, 1), (testService.Name, testService.Behavoir, testService.TestPoints.Count));
            Assert.Equal((string.Empty, null), (testService.EnableSignal.RtePortName, testService.EnableSignal.SystemDeskEntity));

            // With no Os interaction left, building the wrapper throws RteViewInternalException.
            rte.RteOsInteraction.Clear();
            Assert.Throws<RteViewInternalException>(() => new RteTlViewConfigWrapper(projectManager, rte, null));
        }

        // The generator's messages reach the host with their severity, format and parameters; the links the part encodes
        // for the generator (entity, bsw, url) come back as links to the project's element and to the url.
        [Fact]
        public void MessageConverterSubmitsGeneratorMessagesWithTheLinksThePartEncodes()
        {
            MessageLog.Clear();
            var g = new Generation();
            IReferrable controller = g.Find("Controller");
            // Binds the part's private static EncodeParameterLinkInfo, which turns a link kind and
            // a value into an encoded parameter string.
            var encode = (Func<string, object, string>)Delegate.CreateDelegate(typeof(Func<string, object, string>),
                typeof(RteGenerationControllerPart).GetMethod("EncodeParameterLinkInfo", BindingFlags.NonPublic | BindingFlags.Static));
            // A warning whose source and numbers 90, 1, 42 reappear in the host text as
            // "RteGenerator 90/1/42".
            var message = new GenMessages.BaseMessage(GenMessages.Severity.Warning, "RteGenerator", 90, 1, 42, GenMessages.DialogFormat.InformationAboveTable)
                .AddParameter("plain").AddParameter("Controller", encode("entity", controller)).AddParameter("Controller", encode("bsw", controller))
                .AddParameter("out", encode("url", "file:///tmp/out")).AddParameter("other", encode("other", controller));
            // A sub-message, submitted after its parent and linked to it through Parent; Info
            // becomes Information.
            message.SubMessages.Add(new GenMessages.BaseMessage(GenMessages.Severity.Info, "RteGenerator", 90, 1, 43));

            // Submit returns the message it was given.
            Assert.Same(message, new RteMessageConverter(new ProjectManager { ActiveProject = g.Project.Project }).Submit(message));

            Assert.Equal(2, MessageLog.Submitted.Count);
            RawMessage parent = MessageLog.Submitted[0].Message;
            Assert.Equal((Severity.Warning, DialogFormat.InformationAboveTable, "RteGenerator 90/1/42"), (parent.Severity, parent.DialogFormat, parent.GetMessageText().Split(':')[0]));
            Assert.Equal(new (LinkType, object)[] { (LinkType.None, "plain"), (LinkType.Entity, controller), (LinkType.BSW, controller), (LinkType.URL, "file:///tmp/out"), (LinkType.None, "other") },
                parent.Parameters.Select(p => (p.LinkType, p.Value is System.Text.RegularExpressions.Group url ? url.Value : p.Value)));
            Assert.Equal((Severity.Information, MessageLog.Submitted[0]), (MessageLog.Submitted[1].Message.Severity, MessageLog.Submitted[1].Parent));
            // No message context is left set after the submit.
            Assert.Null(MessageLog.Context);
        }

        // Rte_PlatformDescription.xml lists the non-void base type mappings for the platform and compiler of the ECU's
        // TargetConfig.xml path; Rte_ContractHeaderDescription.xml names the module definition packages of the edition.
        [Fact]
        public void DescriptionFilesDescribeTheBaseTypesAndTheEditionsPackages()
        {
            // Adds three base type mappings to the example project's Rte configuration, then
            // writes both description files through the part's private methods.
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            IRte rte = WrapperCreator.CreateWrapper<IRte>(project.Rte);
            // The mappings are UInt8 with 8 bits, Void, and a custom type with 0 bits. Atomic
            // access is set only when the bit count is above zero.
            foreach (var (name, coded, bits) in new[] { ("UInt8", "unsigned char", 8L), ("Void", "void", 0L), ("Custom", "my_t", 0L) })
            {
                IRteBaseTypeMapping mapping = rte.RteBaseTypeMapping.AddNew(name);
                (mapping.RteTargetConfigTypeName, mapping.RteBaseTypeCodedType, mapping.RteBaseTypeDescription, mapping.RteBaseTypeNumberOfBits, mapping.RteBaseTypeAtomicAccess) = (name, coded, name + " type", bits, bits > 0);
            }

            string folder = NewFolder();
            // Writes the platform description from the Rte base types and the ECU.
            Invoke("GeneratePlatformDescription", Path.Combine(folder, "platform.xml"), rte, project.Ecu);
            // Writes the contract header description for the edition "4.4.0_FMI2".
            Invoke("GenerateContractHeaderDescription", Path.Combine(folder, "contract.xml"), "4.4.0_FMI2");

            var platform = new XmlDocument();
            platform.Load(Path.Combine(folder, "platform.xml"));
            // The short name is the platform and compiler pair taken from the example project's
            // target configuration.
            Assert.Equal("VEOS_GCC", platform.DocumentElement["ShortName"].InnerText);
            // Void is left out. The UInt8 row gets category UnsignedInteger and 8 bits, while the
            // Custom row has no category or bit count; a missing element reads as null and joins
            // as empty text.
            Assert.Equal(new[] { "unsigned char|UInt8 type|UnsignedInteger|8|true", "my_t|Custom type|||false" },
                platform.GetElementsByTagName("AbstractDataType").Cast<XmlElement>().Select(t => string.Join("|", new[] { "NativeType", "Description", "Category", "NumberOfBits", "AtomicAccess" }.Select(e => t[e]?.InnerText))));
            var contract = new XmlDocument();
            contract.Load(Path.Combine(folder, "contract.xml"));
            // Both paths are read from the contract's root element; the platform reference lies
            // below the edition package.
            Assert.Equal(new[] { "/torneTec_FMI2", "/torneTec_FMI2/Platform" }, new[] { "EditionModuleDefinitionPackage", "PlatformModuleDefinitionRef" }.Select(e => contract.DocumentElement[e].InnerText));
        }

        /// <summary>
        /// Calls a private static method of the part by name. If the name is missing, GetMethod
        /// returns null and the call throws; exceptions from the method itself arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        private static void Invoke(string method, params object[] arguments) =>
            typeof(RteGenerationControllerPart).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);

        /// <summary>
        /// Single throws on zero or several matches, so callers also assert that the name is unique
        /// in the ECU subtree.
        /// </summary>
        private static T FindInEcu<T>(Generation g, string name) where T : IReferrable =>
            g.Project.Ecu.GetTypeFromSubtree<T>(int.MaxValue).Single(e => e.ShortName.Value == name);

        private static string NewFolder()
        {
            // A Guid in "N" format gives a fresh folder below the temp path for each call, so
            // tests never see each other's output.
            string folder = Path.Combine(Path.GetTempPath(), "RteGenerationTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Takes the example project's plug-in input and points it at the test folder with the
        /// requested interactive mode.
        /// </summary>
        private static BswPluginInput Input(ExampleProject project, string folder, bool interactive)
        {
            var input = project.CreateInput();
            input.WorkingDirectory = folder;
            input.InteractiveMode = interactive;
            return input;
        }

        // The example project after an Rte update: its Rte configuration (one instance per SWC prototype with an event
        // mapping, exclusive area, inter-runnable variable and NvRAM allocation; the Os interaction), an Rte module
        // implementation and an NvM module; plus the code view that the generator would return.
        private sealed class Generation
        {
            /// <summary>
            /// Each Generation loads its own project, so changes made by one test never reach
            /// another.
            /// </summary>
            public readonly ExampleProject Project = new ExampleProject(ExampleProject.TargetConfigPath);
            /// <summary>
            /// An NvM module built here, since the example project provides none; its single block
            /// descriptor is the one the NV test reads.
            /// </summary>
            public readonly EcucModuleConfigurationValues NvM = new EcucModuleConfigurationValues("NvM", "/AUTOSAR/EcucDefs/NvM");
            /// <summary>
            /// Empty code view; each test fills in the parts it checks before calling Export.
            /// </summary>
            public readonly CodeView CodeView = new CodeView();
            public readonly RteViewRoot RteView = new RteViewRoot();
            /// <summary>
            /// Typed view over the project's Rte module, assigned in the constructor.
            /// </summary>
            public readonly IRte Rte;

            public Generation()
            {
                // Becomes the Rte module's description, so the export has a module implementation
                // to relate to.
                var implementation = new BswImplementation("RteImpl");
                ExampleProject.AddPackage(Project.Root, "Implementations").Elements.Add(implementation);
                Project.Rte.ModuleDescriptionRef.Value = implementation;
                // Only Controller's block exists here; Monitor's allocation refers to an NvM block
                // that is not created.
                NvM.Containers.Add(new EcucContainerValue("NvMBlock_Controller", "/AUTOSAR/EcucDefs/NvM/NvMBlockDescriptor"));
                ((ARPackage)Project.Rte.Owner).Elements.Add(NvM);
                // Registered in the value collection alongside being placed in the Rte module's
                // package.
                Project.ValueCollection.AddModule(NvM);

                Rte = WrapperCreator.CreateWrapper<IRte>(Project.Rte);
                // Controller is added before Monitor, so index 0 is Controller and index 1 is
                // Monitor in every test.
                foreach (var (instance, runnable) in new[] { ("Controller", "Step"), ("Monitor", "Check") })
                {
                    IRteSwComponentInstance componentInstance = Rte.RteSwComponentInstance.AddNew(instance);
                    componentInstance.RteSoftwareComponentInstanceRef = Find(instance).AUTOSARPathName;
                    componentInstance.RteEventToTaskMapping.AddNew("TE_" + runnable).RteEventRef = Find("TE_" + runnable).AUTOSARPathName;
                    componentInstance.RteExclusiveAreaImplementation.AddNew("EA").RteExclusiveAreaRef = Find("EA_" + instance + "Type").AUTOSARPathName;
                    var irv = componentInstance.RteInterrunableVariable.AddNew("Irv");
                    irv.InterRunnableVariableRef = Find("Irv_" + runnable).AUTOSARPathName;
                    // Preset to Res_Scheduler so the protection test can see the export overwrite
                    // or clear the link.
                    irv.RteIrvOsResourceRef = Os + "Res_Scheduler";
                    componentInstance.RteExclusiveAreaImplementation[0].RteExclusiveAreaOsResourceRef = Os + "Res_Scheduler";
                    var allocation = componentInstance.RteNvRamAllocation.AddNew("NvRam");
                    // Points to the component type's internal behavior block, ending in
                    // NvBlock_Controller or NvBlock_Monitor.
                    allocation.RteSwNvBlockDescriptorRef = "/Components/" + instance + "Type/IB_" + instance + "Type/NvBlock_" + instance;
                    allocation.RteNvmBlockRef = "/EcucValues/NvM/NvMBlock_" + instance;
                }

                // The one Os interaction with one activation, Task_10ms, which the export and the
                // wrapper tests address as [0].
                Rte.RteOsInteraction.AddNew("RteOsInteraction").RteUsedOsActivation.AddNew("Task_10ms").RteActivationOsTaskRef = Os + "Task_10ms";
            }

            /// <summary>
            /// Returns the first element in tree order with that short name and throws if none
            /// exists, so names should be unique in the example project.
            /// </summary>
            public IReferrable Find(string name) => Project.Root.GetTypeFromSubtree<IReferrable>(int.MaxValue).First(e => e.ShortName.Value == name);

            /// <summary>
            /// Pairs a component type name, such as "ControllerType", with the instance prototype
            /// as its entity.
            /// </summary>
            public RteSwc Swc(string instance) => new RteSwc { SwcTypeName = instance + "Type", SystemDeskEntity = Find(instance) };

            /// <summary>
            /// Passes the project's Rte, Os and NvM modules, the code view and the Rte view to
            /// RteInfoExport, leaving two arguments null, with options built from the current Rte
            /// configuration.
            /// </summary>
            public void Export() => new RteInfoExport().Export(Rte, Project.ValueCollection, Project.Rte, Project.Os, null, null, NvM, RteView.BaseTypeInfo,
                CodeView, RteView, new RTECodeGenerationOptions(Project.Rte, Rte));
        }
    }
}
