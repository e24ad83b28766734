/*
 * Tests the RTE generation controller's generation of the intervention component. Setup builds an
 * example project with a Speed read access in Controller and an intervention configuration of
 * points P1 and P2, enable E1 and services S1 and S2. GenerateRteComponent then creates or updates
 * an atomic "Rte" component type in the ECU configuration, with ports, sender-receiver interfaces,
 * one runnable per service, data accesses and a BSW implementation. It also writes references to
 * these elements back into the intervention configuration. Describe reduces the generated ports
 * and runnables to strings compared against Generated. The other tests change the configuration
 * and rerun generation, checking which ports, references and names are added, renamed, kept or
 * cleared.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Tests
{
    using System.Linq;
    using RteExample;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Constants;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Communication;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
    using Xunit;
    using Af = torneTec.SystemDesk.Components.AutomationFacade;

    [Collection("Host")]
    public class RteComponentGeneratorTests
    {
        private const string RtePackage = "/EcucValues/AtomicSwComponentTypes/";

        /// <summary>
        /// Ports come first and then runnables. A port reads "name R|P interface element:type", and
        /// a runnable reads "name symbol in:port.element,... out:port.element,...". S1 reads the
        /// enable and the input, while S2 has only an output.
        /// </summary>
        private static readonly string[] Generated =
        {
            "RteIvsEnable_E1 R IF_RteIvsEnable enable:boolean",
            "RteIvsIn_S1 R IF_RteIvsIn_S1 Speed:uint16",
            "RteIvsOut_S1 P IF_RteIvsOut_S1 Speed:uint16",
            "RteIvsOut_S2 P IF_RteIvsOut_S2 status:uint8",
            "S1 Rte_IvsS1 in:RteIvsEnable_E1.enable,RteIvsIn_S1.Speed out:RteIvsOut_S1.Speed",
            "S2 Rte_IvsS2 in: out:RteIvsOut_S2.status",
        };

        [Fact]
        public void GenerateRteComponentCommandCreatesTheInterventionComponent()
        {
            var s = new Setup();

            var results = new RteGenerationControllerComponent().RteGenerationController.GenerateRteComponent(s.Input);

            // The command reports the intervention module as its only module.
            Assert.Same(s.Rte, results.Modules.Single());
            Assert.Equal(Generated, Describe(s.Project));
            var type = RteType(s.Project);
            var behavior = type.InternalBehaviors.Single();
            Assert.Equal(RtePackage + "Rte", type.AUTOSARPathName);
            Assert.False(behavior.SupportsMultipleInstantiation.Value);
            Assert.All(behavior.Runnables, r => Assert.True(r.CanBeInvokedConcurrently.Value));
            // The generated BSW implementation references a BSW behavior. A SWC-BSW mapping links
            // that same behavior to the generated component behavior.
            var bswImplementation = s.Project.Rte.ModuleDescriptionRef.Value;
            Assert.Equal("/EcucValues/BswImplementations/BswImpl_Rte", bswImplementation.AUTOSARPathName);
            Assert.Equal("/EcucValues/BswModuleDescriptions/Rte/BswIB_Rte", bswImplementation.BehaviorRef.Value.AUTOSARPathName);
            var mapping = bswImplementation.SwcBswMappingRef.Value;
            Assert.Equal(("/EcucValues/SwcBswMappings/SBM_Rte", behavior), (mapping.AUTOSARPathName, mapping.SwcBehaviorRef.Value));
            Assert.Same(bswImplementation.BehaviorRef.Value, mapping.BswBehaviorRef.Value);

            // The first port is the enable port, per the port order of Generated.
            var enablePort = (RPortPrototype)type.Ports[0];
            var enable = ((ISenderReceiverInterface)enablePort.RequiredInterfaceTref.Value).DataElements.Single();
            Assert.Equal(true, ((ISenderReceiverInterface)enablePort.RequiredInterfaceTref.Value).IsService.Value);
            Assert.Same(enable, ((INonqueuedReceiverComSpec)enablePort.RequiredComSpecs.Single()).DataElementRef.Value);
            Assert.Equal("0", ((NumericalValueSpecification)enable.InitValue.Value).Value.Value.Content);
            // A written-back data element reference has three parts separated by semicolons: the
            // prototype path in the composition, the port path and the interface element path.
            Assert.Equal("/Components/EcuComposition/Rte;" + RtePackage + "Rte/RteIvsEnable_E1;" + RtePackage + "IF_RteIvsEnable/enable", s.E1.DataElementRef);
            Assert.Equal(RtePackage + "Rte/IB_Rte/S1", s.S1.RteInterventionServiceRunnableRef);
            Assert.Equal("/Components/EcuComposition/Rte;" + RtePackage + "Rte/RteIvsOut_S2;" + RtePackage + "IF_RteIvsOut_S2/status", s.S2.RteInterventionServiceOutput.RteServicePort.Single().DataElementRef);
            Assert.Empty(s.S2.RteInterventionServiceInput.RteServicePort);
            // Only boolean and uint8 get generated implementation types next to the component,
            // each bound to its platform base type. Speed keeps the uint16 defined by Setup.
            var platformTypes = ((ARPackage)type.Owner).Elements.OfType<ImplementationDataType>().ToList();
            Assert.Equal(new[] { "boolean VALUE Platform_Types.h /AUTOSAR_Platform/BaseTypes/boolean", "uint8 VALUE Platform_Types.h /AUTOSAR_Platform/BaseTypes/uint8" },
                platformTypes.Select(t => $"{t.ShortName.Value} {t.Category.Value} {t.TypeEmitter.Value} {t.BaseTypeRef.Value?.AUTOSARPathName}"));
        }

        // The call form finds the component of an earlier run again: an unchanged second run changes nothing, a renamed
        // service renames its runnable and its ports (found through the stored references) instead of replacing them.
        [Fact]
        public void GenerateRteComponentCallKeepsAndRenamesTheComponentOfAnEarlierRun()
        {
            var s = new Setup();
            var controller = new RteGenerationControllerComponent().RteGenerationController;
            controller.GenerateRteComponent(s.Input);
            // Snapshot of every named element in the ECU configuration and of three written-back
            // references, taken after the first run.
            var elements = Elements(s.Project);
            string[] references = { s.E1.DataElementRef, s.S1.RteInterventionServiceInput.RteServicePort[0].DataElementRef, s.S1.RteInterventionServiceRunnableRef };

            // The call form with value collection, module and intervention config returns the
            // intervention config it was given.
            Assert.Same(s.Rte, controller.GenerateRteComponent(s.Project.ValueCollection, s.Project.Rte, s.Rte));
            Assert.Equal(Generated, Describe(s.Project));
            Assert.Equal(elements, Elements(s.Project));
            Assert.Equal(references, new[] { s.E1.DataElementRef, s.S1.RteInterventionServiceInput.RteServicePort[0].DataElementRef, s.S1.RteInterventionServiceRunnableRef });

            // Renames the service configuration itself. The rerun must find S1's runnable and
            // ports through the stored references to rename them.
            s.S1.SetName("S3");
            controller.GenerateRteComponent(s.Project.ValueCollection, s.Project.Rte, s.Rte);

            // Sorted, because the renamed ports and runnable may come out in a different order.
            Assert.Equal(Generated.Select(d => d.Replace("S1", "S3")).OrderBy(d => d), Describe(s.Project).OrderBy(d => d));
            // Elements are compared by value, not by path, because the paths change with the
            // rename.
            Assert.Equal(elements.Select(e => e.Value), Elements(s.Project).Select(e => e.Value));
            Assert.Equal(RtePackage + "Rte/IB_Rte/S3", s.S1.RteInterventionServiceRunnableRef);
        }

        [Fact]
        public void DisabledInterventionRemovesPortsRunnablesAndMapsAndClearsTheReferences()
        {
            var s = new Setup();
            var controller = new RteGenerationControllerComponent().RteGenerationController;
            controller.GenerateRteComponent(s.Input);
            var maps = RteType(s.Project).InternalBehaviors.Single().DataTypeMappingRefs.Single().DataTypeMaps;
            // An extra map, not generated, is added to the behavior's data type mappings to show
            // that disabling empties the whole mapping set.
            maps.Add(new DataTypeMap());
            // The chained assignment gives both E1 and a new input DAP of S1 the same signal
            // reference.
            s.E1.DapSignalRef = s.S1.RteInterventionServiceInput.DataAccessPoint.AddNew("Dap").DapSignalRef = "/Dap/Signal";
            s.Rte.RteIntervention.RteInterventionEnabled = false;

            controller.GenerateRteComponent(s.Input);

            Assert.Empty(Describe(s.Project));
            Assert.Empty(maps);
            Assert.Empty(((ARPackage)RteType(s.Project).Owner).Elements.OfType<ISenderReceiverInterface>());
            Assert.All(new[] { s.E1.DataElementRef, s.E1.DapSignalRef, s.S1.RteInterventionServiceRunnableRef, s.S1.RteInterventionServiceInput.DataAccessPoint[0].DapSignalRef,
                s.S1.RteInterventionServiceInput.RteServicePort[0].DataElementRef, s.S2.RteInterventionServiceOutput.RteServicePort[0].DataElementRef }, Assert.Null);
        }

        // Enable ports share one interface: the port of an enable switched to a constant value goes, the shared interface stays.
        [Fact]
        public void EnableByValueNeedsNoPortAndKeepsTheSharedEnableInterface()
        {
            var s = new Setup();
            // E2 is attached to S2 before the first run, so both enable ports exist before E1
            // switches to a constant value.
            var e2 = s.Rte.RteIntervention.RteInterventionServiceEnable.AddNew("E2");
            s.S2.RteInterventionServiceEnableRef = e2.ToString();
            var controller = new RteGenerationControllerComponent().RteGenerationController;
            controller.GenerateRteComponent(s.Input);
            // After this switch, the rerun removes E1's port and S1's enable input and clears E1's
            // reference. E2's port keeps using IF_RteIvsEnable.
            s.E1.RteInterventionServiceEnableInput = EnumRteInterventionServiceEnableInput.EnumRteInterventionServiceEnableInput_Value;

            controller.GenerateRteComponent(s.Input);

            Assert.Equal(
                new[]
                {
                    "RteIvsEnable_E2 R IF_RteIvsEnable enable:boolean", Generated[1], Generated[2], Generated[3],
                    "S1 Rte_IvsS1 in:RteIvsIn_S1.Speed out:RteIvsOut_S1.Speed", "S2 Rte_IvsS2 in:RteIvsEnable_E2.enable out:RteIvsOut_S2.status",
                },
                Describe(s.Project));
            Assert.Null(s.E1.DataElementRef);
            Assert.EndsWith("RteIvsEnable_E2;" + RtePackage + "IF_RteIvsEnable/enable", e2.DataElementRef);
        }

        // None drops the service port reference and keeps the DAP signal; Dap drops the DAP signal and still makes the port;
        // a service without intervention points drops both and gets no port.
        [Fact]
        public void NoneAndDapChoicesAndMissingPointsClearTheirReferences()
        {
            var s = new Setup();
            var input = s.S1.RteInterventionServiceInput;
            var output = s.S1.RteInterventionServiceOutput;
            // S1's input choice None leaves it without an input port. Its output choice Dap still
            // gives an output port.
            input.NullableChoiceRteInterventionServiceInput = EnumRteInterventionServiceInput.None;
            output.NullableChoiceRteInterventionServiceOutput = EnumRteInterventionServiceOutput.Dap;
            // S4 has an input choice but no points, so it gets no port and a runnable with empty
            // "in:" and "out:".
            var s4 = s.AddService("S4", EnumRteInterventionServiceInput.RteValueAccessPoint, null);
            foreach (var service in new[] { s.S1, s4 })
            {
                service.RteInterventionServiceInput.RteServicePort.AddNew("Port").DataElementRef = "/Old/Port";
                service.RteInterventionServiceInput.DataAccessPoint.AddNew("Dap").DapSignalRef = "/Dap/Signal";
            }

            output.DataAccessPoint.AddNew("Dap").DapSignalRef = "/Dap/Signal";

            new RteGenerationControllerComponent().RteGenerationController.GenerateRteComponent(s.Input);

            Assert.Equal(new[] { Generated[0], Generated[2], Generated[3], "S1 Rte_IvsS1 in:RteIvsEnable_E1.enable out:RteIvsOut_S1.Speed", Generated[5], "S4 Rte_IvsS4 in: out:" }, Describe(s.Project));
            Assert.Equal(
                new[] { null, "/Dap/Signal", null, null },
                new[] { input.RteServicePort[0].DataElementRef, input.DataAccessPoint[0].DapSignalRef, s4.RteInterventionServiceInput.RteServicePort[0].DataElementRef, s4.RteInterventionServiceInput.DataAccessPoint[0].DapSignalRef });
            Assert.Null(output.DataAccessPoint[0].DapSignalRef);
            Assert.NotNull(output.RteServicePort[0].DataElementRef);
        }

        // Points with differently named data give the port elements the direction names; the first point decides the type.
        [Theory]
        [InlineData(false, "uint16")]
        [InlineData(true, "uint8")]
        public void ConflictingElementNamesGiveDirectionNames(bool osPointFirst, string type)
        {
            var s = new Setup();
            // Inserts the OS point P2, whose data is the uint8 status, before or after P1 in S1.
            // The first point's type types both port elements: uint16 when P1 comes first and
            // uint8 when P2 comes first.
            s.S1.RteInterventionPointRef.Insert(osPointFirst ? 0 : 1, s.P2.ToString());

            new RteGenerationControllerComponent().RteGenerationController.GenerateRteComponent(s.Input);

            Assert.Equal(new[] { "RteIvsIn_S1 R IF_RteIvsIn_S1 input:" + type, "RteIvsOut_S1 P IF_RteIvsOut_S1 output:" + type }, Describe(s.Project).Skip(1).Take(2));
        }

        // A point without a data reference adds no data element: the services' other points still count, and a service with
        // no data element keeps its port without interface or access.
        [Fact]
        public void PointsWithoutDataReferenceAddNoDataElement()
        {
            var s = new Setup();
            // P0 has no data reference at all. Put first in S1, it leaves P1 to decide S1's
            // elements.
            var p0 = s.Rte.RteIntervention.RteInterventionPoint.AddNew("P0");
            s.S1.RteInterventionPointRef.Insert(0, p0.ToString());
            s.AddService("S4", null, EnumRteInterventionServiceOutput.RteValueAccessPoint, p0);

            new RteGenerationControllerComponent().RteGenerationController.GenerateRteComponent(s.Input);

            // S4, whose only point is P0, still gets an output port. That port lists no interface
            // ("-") and no elements, and S4's runnable has no accesses.
            Assert.Equal(Generated.Take(4).Concat(new[] { "RteIvsOut_S4 P - " }).Concat(Generated.Skip(4)).Concat(new[] { "S4 Rte_IvsS4 in: out:" }), Describe(s.Project));
        }

        // A delegation port data element is a prototype, not an access: its own type types the port elements.
        [Fact]
        public void ADelegationPortDataElementGivesItsType()
        {
            var s = new Setup();
            // P1 switches from the read access to the Speed element of IF_Speed itself, and the
            // ports still come out as Speed:uint16.
            s.P1.DataReadAccessRef = null;
            s.P1.DelegationPortDataElementRef = "/Types/IF_Speed/Speed";

            new RteGenerationControllerComponent().RteGenerationController.GenerateRteComponent(s.Input);

            Assert.Equal(Generated.Skip(1).Take(2), Describe(s.Project).Skip(1).Take(2));
        }

        private static string[] Describe(ExampleProject project)
        {
            // Formats a data access as "port.element" through the instance reference of its
            // accessed variable.
            string Access(IVariableAccess access)
            {
                var iref = access.AccessedVariable.Value.AutosarVariableIref.Value;
                return iref.PortPrototypeRef.Value.ShortName.Value + "." + iref.TargetDataPrototypeRef.Value.ShortName.Value;
            }

            var type = RteType(project);
            return type.Ports.Select(port =>
                {
                    // Required ports use the required interface, and every other port is treated
                    // as provided. An interface that is missing or not placed in a package prints
                    // as "-" with no elements.
                    var itf = (ISenderReceiverInterface)((port as IRPortPrototype)?.RequiredInterfaceTref.Value ?? ((IPPortPrototype)port).ProvidedInterfaceTref.Value);
                    string elements = string.Join(",", itf?.DataElements.Select(e => e.ShortName.Value + ":" + e.TypeTref.Value?.ShortName.Value) ?? new string[0]);
                    return $"{port.ShortName.Value} {(port is IRPortPrototype ? "R" : "P")} {(itf?.Owner == null ? "-" : itf.ShortName.Value)} {elements}";
                })
                .Concat(type.InternalBehaviors.Single().Runnables.Select(r =>
                    $"{r.ShortName.Value} {r.Symbol.Value} in:{string.Join(",", r.DataReceivePointByArguments.Select(Access))} out:{string.Join(",", r.DataSendPoints.Select(Access))}"))
                .ToArray();
        }

        // Every named element of the ECU configuration's packages, by its path.
        private static (string Path, IReferrable Value)[] Elements(ExampleProject project) =>
            project.Ecu.GetTypeFromSubtree<IReferrable>(int.MaxValue).Select(e => (e.AUTOSARPathName, e)).ToArray();

        /// <summary>
        /// The generated type is found through the component prototype named "Rte" in the root
        /// composition.
        /// </summary>
        private static AtomicSwComponentType RteType(ExampleProject project) =>
            (AtomicSwComponentType)project.RootComposition.SoftwareCompositionTref.Value.Components.Single(c => c.ShortName.Value == "Rte").TypeTref.Value;

        // Controller's runnable reads its data element Speed (uint16) through RP_Speed. Point P1 refers to that access, P2 is an
        // OS point; service S1 (P1, enable E1, input and output port) and S2 (P2, output port only).
        private sealed class Setup
        {
            public Setup()
            {
                ((ProjectManager)ProjectManagerComponentAccess.ProjectManager).ActiveProject = Project.Project;
                // AUTOSAR_Platform/BaseTypes holds the boolean and uint8 base types that the
                // generated implementation types reference.
                var platform = new ARPackage("BaseTypes");
                ExampleProject.AddPackage(Project.Root, "AUTOSAR_Platform").ArPackages.Add(platform);
                platform.Elements.Add(new SwBaseType("boolean"));
                platform.Elements.Add(new SwBaseType("uint8"));
                var types = ExampleProject.AddPackage(Project.Root, "Types");
                var uint16 = new ImplementationDataType("uint16", "VALUE");
                var itf = new SenderReceiverInterface("IF_Speed");
                types.Elements.Add(uint16);
                types.Elements.Add(itf);
                var speed = new VariableDataPrototype("Speed", uint16);
                itf.DataElements.Add(speed);
                // The first component of the root composition is the one whose prototype P1's
                // reference names Controller.
                var controllerType = (ApplicationSwComponentType)Project.RootComposition.SoftwareCompositionTref.Value.Components[0].TypeTref.Value;
                var port = new RPortPrototype("RP_Speed");
                port.RequiredInterfaceTref.Value = itf;
                controllerType.Ports.Add(port);
                var access = new VariableAccess("DRA_Speed");
                controllerType.InternalBehaviors[0].Runnables[0].DataReadAccesss.Add(access);
                // The read access's instance reference points at port RP_Speed and element Speed,
                // which is what Describe and P1's type resolution follow.
                access.AccessedVariable.SetNew().AutosarVariableIref.Value = new VariableInstanceRef();
                access.AccessedVariable.Value.AutosarVariableIref.Value.PortPrototypeRef.Value = port;
                access.AccessedVariable.Value.AutosarVariableIref.Value.TargetDataPrototypeRef.Value = speed;

                var facade = Af.AutomationFacadeComponentAccess.AutomationFacade;
                // The plugin input is created from the project, and its ECU and module
                // configuration are then replaced by the facade's automation entities for the same
                // objects.
                Input = Project.CreateInput();
                Input.EcuConfiguration = (Af.IEcuConfiguration)facade.GetAutomationEntity(Project.Ecu);
                Input.ModuleConfiguration = (Af.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues)facade.GetAutomationEntity(Project.Rte);
                Rte = Input.GetModule<IRte_RteIntervention>();
                var intervention = Rte.RteIntervention;
                intervention.RteInterventionEnabled = true;
                P1 = intervention.RteInterventionPoint.AddNew("P1");
                // The point reference joins the composition prototype path and the access path
                // with a semicolon.
                P1.DataReadAccessRef = "/Components/EcuComposition/Controller;" + access.AUTOSARPathName;
                P2 = intervention.RteInterventionPoint.AddNew("P2");
                P2.RteInterventionPointKind = EnumRteInterventionPointKind.Os;
                E1 = intervention.RteInterventionServiceEnable.AddNew("E1");
                S1 = AddService("S1", EnumRteInterventionServiceInput.RteValueAccessPoint, EnumRteInterventionServiceOutput.RteValueAccessPoint, P1);
                S1.RteInterventionServiceEnableRef = E1.ToString();
                S2 = AddService("S2", null, EnumRteInterventionServiceOutput.RteValueAccessPoint, P2);
            }

            /// <summary>
            /// The property initializer runs before the constructor body, so Project already exists
            /// when the body uses it.
            /// </summary>
            public ExampleProject Project { get; } = new ExampleProject(ExampleProject.TargetConfigPath);

            public BswPluginInput Input { get; }

            public IRte_RteIntervention Rte { get; }

            public IRteInterventionPoint P1 { get; }

            public IRteInterventionPoint P2 { get; }

            public IRteInterventionServiceEnable E1 { get; }

            public IRteInterventionService S1 { get; }

            public IRteInterventionService S2 { get; }

            /// <summary>
            /// A null input or output leaves that choice unset, as for S2's input. Each point is
            /// referenced through its ToString form, in the order given.
            /// </summary>
            public IRteInterventionService AddService(string name, EnumRteInterventionServiceInput? input, EnumRteInterventionServiceOutput? output, params IRteInterventionPoint[] points)
            {
                var service = Rte.RteIntervention.RteInterventionService.AddNew(name);
                service.RteInterventionServiceInput.NullableChoiceRteInterventionServiceInput = input;
                service.RteInterventionServiceOutput.NullableChoiceRteInterventionServiceOutput = output;
                foreach (var point in points)
                {
                    service.RteInterventionPointRef.Add(point.ToString());
                }

                return service;
            }
        }
    }
}
