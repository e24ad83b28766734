/*
 * Runs one part method of the RTE generation controller against the example project from the
 * command line. Main builds the project, makes its Project the active one, and fills a plug-in
 * input with the output folder and automation entities. It then creates the component and hands
 * the controller and input to Call, which switches on the method name. An exception from the call
 * is printed and does not end the run, so every run past the usage check prints the message log
 * and the Rte module configuration.
 */
namespace RteExample
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.Components;
    using torneTec.SystemDesk.Components.AutomationFacade;
    using torneTec.SystemDesk.Components.RteGenerationController;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
    using IEcucModuleConfigurationValues = torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.ImportExport;

    /// <summary>
    /// Does the host's part: builds a small ECU project, creates the component, calls the part method named by the
    /// first argument, and prints the messages the host received and the Rte module configuration after the call.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments only the usage line is printed and the exit code is 2; all other
            // runs return 0, even when the call failed.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: RteExample.exe <part method> [output folder | call]");
                return 2;
            }

            // The project is built before the active project is set, because the project manager
            // is given its Project.
            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            ((ProjectManager)ProjectManagerComponentAccess.ProjectManager).ActiveProject = project.Project;
            // A second argument other than call is the output folder, made absolute. With call or
            // no second argument, output goes to RteExampleOutput in the temp folder; for example,
            // GenerateRteComponent call selects the temp folder and the call form.
            string outputFolder = args.Length > 1 && args[1] != "call" ? Path.GetFullPath(args[1]) : Path.Combine(Path.GetTempPath(), "RteExampleOutput");
            var input = project.CreateInput();
            input.WorkingDirectory = outputFolder;
            // The as casts leave these inputs null when the facade returns an entity of another
            // type.
            input.EcuConfiguration = AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(project.Ecu) as IEcuConfiguration;
            input.ModuleConfiguration = AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(project.Rte) as IEcucModuleConfigurationValues;

            // Creating the component replaces the static ControllerPart, so controller is the
            // facet of this new part.
            var component = new RteGenerationControllerComponent();
            IRteGenerationController controller = component.RteGenerationController;
            try
            {
                // The callForm flag matters only to GenerateRteComponent; the other methods ignore
                // it.
                Call(controller, args[0], args.Length > 1 && args[1] == "call", input, project);
            }
            catch (Exception ex) when (ex is TypeLoadException || ex is TypeInitializationException || ex is FileNotFoundException)
            {
                // Type load, type initialization and missing-file errors are reported as WPF being
                // unavailable. This filtered handler precedes the general one, so those errors get
                // this message.
                Console.WriteLine(args[0] + " needs WPF, which does not run here: " + ex.GetType().Name + ": " + ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception is printed in full through its ToString, and the run still
                // prints the output below.
                Console.WriteLine(args[0] + " failed: " + ex);
            }

            Console.WriteLine("Messages:");
            foreach (SubmittedMessageAdapter message in MessageLog.Submitted)
            {
                Console.WriteLine("  " + message);
            }

            Console.WriteLine("Rte module configuration:");
            // The Rte module is printed after the call, so the output shows the containers the
            // method left in it.
            PrintContainers(project.Rte.Containers, "  ");
            return 0;
        }

        /// <summary>
        /// Maps the method name to one controller call. Plug-in methods take the input, and the
        /// others take model objects from the project.
        /// </summary>
        private static void Call(IRteGenerationController controller, string method, bool callForm, BswPluginInput input, ExampleProject project)
        {
            // points is an IList because the test-point methods take it by ref and may replace it.
            IList<IRteInterventionPoint> points = new List<IRteInterventionPoint>();
            switch (method)
            {
                case "UpdateRteConfiguration": controller.UpdateRteConfiguration(input); break;
                case "UpdateNvRamAllocations": controller.UpdateNvRamAllocations(input); break;
                case "StartRTEGeneration": controller.StartRTEGeneration(input); break;
                case "ShowRteConfigurationDialog": controller.ShowRteConfigurationDialog(input); break;
                // Run gets the working folder, the Ecu and the Rte module directly, with false for
                // runsInteractive.
                case "Run": controller.Run(input, input.WorkingDirectory, project.Ecu, project.Rte, false); break;
                case "UpdateTornetecRteConfiguration":
                    // A null wrapper is passed, and the result is exported into the Rte module
                    // only when it is not null.
                    var updated = controller.UpdateTornetecRteConfiguration(project.ValueCollection, project.Rte, project.RootComposition, null);
                    Console.WriteLine("Result: " + updated);
                    if (updated != null)
                    {
                        EntityExport.Export(project.Rte, updated);
                    }

                    break;
                case "GenerateRteComponent":
                    // Intervention points are set up on the IRte module taken from the input, then
                    // services are added; rte is used only by the call form.
                    var rte = AddInterventionServices(new ExampleInterventions(project, input.GetModule<IRte>()));
                    // The call form passes the value collection, the module and the intervention
                    // wrapper. The input form takes the first module of the plug-in results, or
                    // null when there is none.
                    var result = callForm ? controller.GenerateRteComponent(project.ValueCollection, project.Rte, rte) : controller.GenerateRteComponent(input).Modules.FirstOrDefault();
                    Console.WriteLine("Result: " + result);
                    // The result is exported into the Rte module before the RTE component is
                    // printed.
                    EntityExport.Export(project.Rte, result);
                    PrintRteComponent(project);
                    break;
                case "UpdateTestPointConfiguration":
                    // Both test-point cases build the example's points and pass that list by ref.
                    // What is printed afterwards is whatever list points holds after the call.
                    points = new ExampleInterventions(project, input.GetModule<IRte>()).Rte.RteIntervention.RteInterventionPoint;
                    controller.UpdateTestPointConfiguration(project.Rte, ref points);
                    Console.WriteLine("Intervention points: " + string.Join(", ", points.Select(p => p.GetName() + " (" + p.RteInterventionPointKind + ")")));
                    break;
                case "CheckTestPointCompatibility":
                    points = new ExampleInterventions(project, input.GetModule<IRte>()).Rte.RteIntervention.RteInterventionPoint;
                    Console.WriteLine("Compatible: " + controller.CheckTestPointCompatibility(project.Rte, ref points));
                    Console.WriteLine("Intervention points: " + string.Join(", ", points.Select(p => p.GetName() + " (" + p.RteInterventionPointKind + ")")));
                    break;
                // An unknown method name throws here, and Main catches the exception and prints it
                // as a failure.
                default: throw new ArgumentException("unknown part method " + method);
            }
        }

        // The user's intervention services: IvsSpeed on the Controller's send point with an enable, an input and an output port;
        // IvsCall on the Monitor's server call argument and IvsOs on an OS point, each with an output port.
        private static IRte AddInterventionServices(ExampleInterventions interventions)
        {
            // Turns intervention on, adds one enable, adds the OS point IvOs, and then adds one
            // service per point.
            var intervention = interventions.Rte.RteIntervention;
            intervention.RteInterventionEnabled = true;
            var enable = intervention.RteInterventionServiceEnable.AddNew("IvEnable");
            interventions.AddPoint("IvOs", EnumRteInterventionPointKind.Os);
            // Each tuple pairs a service name with the point it references by name, so IvOs must
            // be added before the loop or the lookup finds no point.
            foreach (var (name, point) in new[] { ("IvsSpeed", "IvSendSpeed"), ("IvsCall", "IvCall"), ("IvsOs", "IvOs") })
            {
                var service = intervention.RteInterventionService.AddNew(name);
                // The point is referenced by the string form of the container returned for its
                // name.
                service.RteInterventionPointRef.Add(intervention.RteInterventionPoint.GetContainerByName(point).ToString());
                service.RteInterventionServiceOutput.NullableChoiceRteInterventionServiceOutput = EnumRteInterventionServiceOutput.RteValueAccessPoint;
            }

            // Index 0 is IvsSpeed, the first service the loop adds, so only IvsSpeed gets the
            // enable and a value-access input.
            intervention.RteInterventionService[0].RteInterventionServiceEnableRef = enable.ToString();
            intervention.RteInterventionService[0].RteInterventionServiceInput.NullableChoiceRteInterventionServiceInput = EnumRteInterventionServiceInput.RteValueAccessPoint;
            return interventions.Rte;
        }

        // The RTE's own component: its ports with interface and typed data elements, its runnables with their accesses.
        private static void PrintRteComponent(ExampleProject project)
        {
            // Follows module description, SWC-BSW mapping and behavior with null-conditionals, so
            // a missing link prints a component line with no ports or runnables.
            var behavior = project.Rte.ModuleDescriptionRef.Value?.SwcBswMappingRef.Value?.SwcBehaviorRef.Value;
            Console.WriteLine("Rte component " + behavior?.Owner + ":");
            foreach (var port in (behavior?.Owner as ISwComponentType)?.Ports ?? Enumerable.Empty<IPortPrototype>())
            {
                // R-ports use the required interface and P-ports the provided one. A port of
                // neither kind, or one whose interface is not sender-receiver, prints no interface
                // name or elements.
                var portInterface = ((port as IRPortPrototype)?.RequiredInterfaceTref.Value ?? (port as IPPortPrototype)?.ProvidedInterfaceTref.Value) as ISenderReceiverInterface;
                Console.WriteLine("  " + port.GetType().Name + " " + port.ShortName.Value + ": " + portInterface?.ShortName.Value + " "
                    + string.Join(", ", portInterface?.DataElements.Select(e => e.ShortName.Value + " : " + e.TypeTref.Value?.ShortName.Value) ?? new string[0]));
            }

            foreach (var runnable in behavior?.Runnables.ToList() ?? new List<torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.IRunnableEntity>())
            {
                // Only counts of receive and send points are printed per runnable, together with
                // its short name and symbol.
                Console.WriteLine("  runnable " + runnable.ShortName.Value + " (" + runnable.Symbol.Value + "): " + runnable.DataReceivePointByArguments.Count + " receive, " + runnable.DataSendPoints.Count + " send point(s)");
            }
        }

        /// <summary>
        /// Prints each container with its parameter values and references, then recurses into its
        /// subcontainers with four more spaces of indent, to any depth.
        /// </summary>
        private static void PrintContainers(IEnumerable<IEcucContainerValue> containers, string indent)
        {
            foreach (var container in containers)
            {
                Console.WriteLine(indent + container.ShortName.Value + " (" + EcucDefinitions.ShortName(container.DefinitionRef.Value) + ")");
                foreach (var parameter in container.ParameterValues)
                {
                    // Textual values print as they are and numerical ones through ReadableContent;
                    // any other parameter kind prints an empty value.
                    string value = (parameter as IEcucTextualParamValue)?.Value.Value ?? (parameter as IEcucNumericalParamValue)?.Value.Value?.ReadableContent();
                    Console.WriteLine(indent + "  " + EcucDefinitions.ShortName(parameter.DefinitionRef.Value) + " = " + value);
                }

                foreach (var reference in container.ReferenceValues)
                {
                    // A plain reference prints its target's AUTOSAR path. An instance reference
                    // prints its context paths and target path joined by semicolons; for example,
                    // context /P/C and target /P/C/Port print /P/C;/P/C/Port.
                    string target = (reference as IEcucReferenceValue)?.ValueRef.Value?.AUTOSARPathName
                        ?? string.Join(";", ((reference as IEcucInstanceReferenceValue)?.ContextElementRefs ?? new List<IReferrable>()).Select(r => r.AUTOSARPathName)
                            .Concat(new[] { (reference as IEcucInstanceReferenceValue)?.TargetRef.Value?.AUTOSARPathName }));
                    Console.WriteLine(indent + "  " + EcucDefinitions.ShortName(reference.DefinitionRef.Value) + " -> " + target);
                }

                PrintContainers(container.SubContainers, indent + "    ");
            }
        }
    }
}
