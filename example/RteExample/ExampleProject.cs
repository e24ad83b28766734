/*
 * Builds an in-memory AUTOSAR model and ECU configuration for the example. It holds base types,
 * two application components in a composition, a system whose root composition is that
 * composition, and an ECUC value collection. The collection holds an Rte module without containers
 * and an Os module with a counter, tasks, an event, a resource and an alarm. The constructor has
 * to run in order because later elements refer to earlier ones: prototypes refer to component
 * types, the root composition to the composition, and the value collection to the system. Its
 * public properties are the handles that ExampleInterventions and Program use, and CreateInput
 * packs the Ecu, the Rte module and the system into a plug-in input.
 */
namespace RteExample
{
    using System.IO;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ServiceNeeds;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AutosarTopLevelStructure;
    using torneTec.SystemDesk.DomainModel.EntityFoundation;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    /// <summary>
    /// A small ECU project in the host: two application SWCs in a root composition (the monitor with an NvBlock need), an ECU configuration whose
    /// value collection holds the Rte and Os module configurations, and the platform's TargetConfig.xml.
    /// </summary>
    public class ExampleProject
    {
        /// <summary>
        /// Prefix of every Os definition path in this class; container, parameter and reference
        /// definitions append their names to it.
        /// </summary>
        public const string OsDef = "/AUTOSAR/EcucDefs/Os";

        /// <summary>
        /// The target config path is only stored as the ECU's platform value; it is not read here.
        /// </summary>
        public ExampleProject(string targetConfigPath)
        {
            Root = new Autosar();
            Project = new Project(Root);
            // The EcuConfiguration is tied to the Project that wraps Root, and it later receives
            // the ECUC package as a second root.
            Ecu = new EcuConfiguration { Project = Project };
            Ecu.Platform.Value = targetConfigPath;

            var types = AddPackage(Root, "BaseTypes");
            // Only these three base types are created. ExampleInterventions looks up uint8 by
            // name, so renaming it breaks that lookup.
            AddBaseType(types, "uint8", "NONE", 8);
            AddBaseType(types, "sint32", "2C", 32);
            AddBaseType(types, "boolean", "BOOLEAN", 8);

            var components = AddPackage(Root, "Components");
            var composition = new CompositionSwComponentType("EcuComposition");
            components.Elements.Add(composition);
            // The prototype names Controller and Monitor are what ExampleInterventions searches
            // for, and their runnables are named Step and Check.
            composition.Components.Add(new SwComponentPrototype("Controller", AddApplicationSwc(components, "ControllerType", "Step")));
            var monitor = AddApplicationSwc(components, "MonitorType", "Check");
            composition.Components.Add(new SwComponentPrototype("Monitor", monitor));
            // Only the Monitor's behavior gets the NvBlock need; the Controller has none.
            AddNvBlockNeed(monitor.InternalBehaviors[0], "NvMonitorState", "MonitorState", "MonitorStateDefault");

            var system = new ArSystem("EcuExtract");
            AddPackage(Root, "Systems").Elements.Add(system);
            // RootComposition is handed to UpdateTornetecRteConfiguration, and
            // ExampleInterventions casts its referenced type back to CompositionSwComponentType.
            RootComposition = new RootSwCompositionPrototype("Root", composition);
            system.RootSoftwareCompositions.Add(RootComposition);

            // AddPackage accepts Ecu as its Autosar root, so the module configurations live in the
            // ECU configuration's own tree rather than under Root.
            var ecucPackage = AddPackage(Ecu, "EcucValues");
            ValueCollection = new EcucValueCollection("EcucValueCollection");
            // EcuExtractRef links the values to the system, and CreateInput reads the system back
            // through this reference.
            ValueCollection.EcuExtractRef.Value = system;
            ecucPackage.Elements.Add(ValueCollection);
            Ecu.EcucValueCollectionRef.Value = ValueCollection;

            // The Rte module starts with no containers. Part methods fill it, and Program prints
            // it afterwards.
            Rte = new EcucModuleConfigurationValues("Rte", "/torneTec/Rte");
            Os = CreateOs();
            // Each module is both an element of the ECUC package and registered in the value
            // collection, the Rte first.
            foreach (var module in new[] { Rte, Os })
            {
                ecucPackage.Elements.Add(module);
                ValueCollection.AddModule(module);
            }
        }

        public Autosar Root { get; }

        public Project Project { get; }

        public EcuConfiguration Ecu { get; }

        public EcucValueCollection ValueCollection { get; }

        public RootSwCompositionPrototype RootComposition { get; }

        public EcucModuleConfigurationValues Rte { get; }

        public EcucModuleConfigurationValues Os { get; }

        /// <summary>Creates the input the host hands a plug-in command of the Rte module of this project.</summary>
        public BswPluginInput CreateInput() => new BswPluginInput
        {
            EcuConfigurationEntity = Ecu,
            ModuleConfigurationEntity = Rte,
            SystemEntity = ValueCollection.EcuExtractRef.Value,
            CommandLine = string.Empty,
        };

        /// <summary>Gets the path of the platform's TargetConfig.xml shipped beside the program.</summary>
        public static string TargetConfigPath => Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Platform", "VEOS", "GCC", "TargetConfig.xml");

        /// <summary>
        /// Each call adds a new top-level package with no lookup, so two calls with one name give
        /// two packages.
        /// </summary>
        public static ARPackage AddPackage(Autosar root, string name)
        {
            var package = new ARPackage(name);
            root.ArPackages.Add(package);
            return package;
        }

        private static void AddBaseType(ARPackage package, string name, string encoding, uint size)
        {
            var baseType = new SwBaseType(name);
            baseType.BaseTypeEncoding.Value = encoding;
            baseType.BaseTypeSize.Value = size;
            package.Elements.Add(baseType);
        }

        /// <summary>
        /// Builds a component type with one behavior named IB_ plus the type name. The behavior
        /// holds one runnable, one timing event for it created with 0.01, one exclusive area and
        /// one untyped inter-runnable variable. ExampleInterventions relies on index 0 of the
        /// behavior and runnable lists.
        /// </summary>
        private static ApplicationSwComponentType AddApplicationSwc(ARPackage package, string name, string runnableName)
        {
            var type = new ApplicationSwComponentType(name);
            package.Elements.Add(type);
            var behavior = new SwcInternalBehavior("IB_" + name);
            type.InternalBehaviors.Add(behavior);
            var runnable = new RunnableEntity(runnableName);
            behavior.Runnables.Add(runnable);
            behavior.Events.Add(new TimingEvent("TE_" + runnableName, runnable, 0.01));
            behavior.ExclusiveAreas.Add(new ExclusiveArea("EA_" + name));
            behavior.ImplicitInterRunnableVariables.Add(new VariableDataPrototype("Irv_" + runnableName));
            return type;
        }

        /// <summary>Adds an NvBlock need: a service dependency whose RAM block is a variable and whose default value is a parameter.</summary>
        private static void AddNvBlockNeed(ISwcInternalBehavior behavior, string name, string ramBlock, string defaultValue)
        {
            // The dependency is added to the behavior first and then filled. Its NvBlockNeeds
            // carries the same name, and two assigned datas take the roles ramBlock and
            // defaultValue.
            var dependency = new SwcServiceDependency(name);
            behavior.ServiceDependencys.Add(dependency);
            dependency.ServiceNeeds.Value = new NvBlockNeeds(name);
            var ram = dependency.AssignedDatas.AddNew();
            ram.Role.Value = "ramBlock";
            // The RAM block variable and the default value parameter are new prototypes reachable
            // only through these references; this code does not add them to the behavior's own
            // lists.
            ram.UsedDataElement.SetNew().LocalVariableRef.Value = new VariableDataPrototype(ramBlock);
            var rom = dependency.AssignedDatas.AddNew();
            rom.Role.Value = "defaultValue";
            rom.UsedParameterElement.SetNew().LocalParameterRef.Value = new ParameterDataPrototype(defaultValue);
        }

        /// <summary>
        /// Builds the Os module: a software counter, two tasks, an event referenced by Task_10ms, a
        /// standard resource, and an alarm on the counter whose action activates Task_10ms.
        /// Task_Init gets no parameters or references.
        /// </summary>
        private static EcucModuleConfigurationValues CreateOs()
        {
            var os = new EcucModuleConfigurationValues("Os", OsDef);
            var counter = AddContainer(os, "SystemCounter", "OsCounter");
            // Numerical parameter values are passed as strings, each with a definition path under
            // OsCounter.
            counter.ParameterValues.Add(new EcucNumericalParamValue(OsDef + "/OsCounter/OsCounterMaxAllowedValue", "65535"));
            counter.ParameterValues.Add(new EcucNumericalParamValue(OsDef + "/OsCounter/OsCounterMinCycle", "1"));
            counter.ParameterValues.Add(new EcucNumericalParamValue(OsDef + "/OsCounter/OsCounterTicksPerBase", "1"));
            counter.ParameterValues.Add(new EcucNumericalParamValue(OsDef + "/OsCounter/OsSecondsPerTick", "0.001"));
            counter.ParameterValues.Add(new EcucTextualParamValue(OsDef + "/OsCounter/OsCounterType", "SOFTWARE"));
            var task = AddContainer(os, "Task_10ms", "OsTask");
            AddContainer(os, "Task_Init", "OsTask");
            var eventContainer = AddContainer(os, "Ev_Wakeup", "OsEvent");
            // A reference value holds the target container object, and its definition path is the
            // owning container's definition plus the reference name.
            task.ReferenceValues.Add(new EcucReferenceValue(OsDef + "/OsTask/OsTaskEventRef", eventContainer));
            var resource = AddContainer(os, "Res_Scheduler", "OsResource");
            resource.ParameterValues.Add(new EcucTextualParamValue(OsDef + "/OsResource/OsResourceProperty", "STANDARD"));
            var alarm = AddContainer(os, "Alarm_10ms", "OsAlarm");
            alarm.ReferenceValues.Add(new EcucReferenceValue(OsDef + "/OsAlarm/OsAlarmCounterRef", counter));
            // The alarm action and its activate-task child are subcontainers, so they are built
            // here with full definition paths, because AddContainer adds only top-level
            // containers.
            var action = new EcucContainerValue("OsAlarmAction", OsDef + "/OsAlarm/OsAlarmAction");
            alarm.SubContainers.Add(action);
            var activate = new EcucContainerValue("OsAlarmActivateTask", OsDef + "/OsAlarm/OsAlarmAction/OsAlarmActivateTask");
            action.SubContainers.Add(activate);
            activate.ReferenceValues.Add(new EcucReferenceValue(OsDef + "/OsAlarm/OsAlarmAction/OsAlarmActivateTask/OsAlarmActivateTaskRef", task));
            return os;
        }

        private static EcucContainerValue AddContainer(EcucModuleConfigurationValues module, string name, string definition)
        {
            // For example, the definition OsTask gives /AUTOSAR/EcucDefs/Os/OsTask as the
            // container's definition path.
            var container = new EcucContainerValue(name, OsDef + "/" + definition);
            module.Containers.Add(container);
            return container;
        }
    }
}
