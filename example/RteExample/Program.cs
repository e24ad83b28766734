namespace RteExample
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.Components.AutomationFacade;
    using torneTec.SystemDesk.Components.RteGenerationController;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
    using IEcucModuleConfigurationValues = torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;

    /// <summary>
    /// Does the host's part: builds a small ECU project, creates the component, calls the part method named by the
    /// first argument, and prints the messages the host received and the Rte module configuration after the call.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: RteExample.exe <part method> [output folder | call]");
                return 2;
            }

            var project = new ExampleProject(ExampleProject.TargetConfigPath);
            string outputFolder = args.Length > 1 && args[1] != "call" ? Path.GetFullPath(args[1]) : Path.Combine(Path.GetTempPath(), "RteExampleOutput");
            var input = new BswPluginInput
            {
                EcuConfigurationEntity = project.Ecu,
                ModuleConfigurationEntity = project.Rte,
                SystemEntity = project.ValueCollection.EcuExtractRef.Value,
                WorkingDirectory = outputFolder,
                CommandLine = string.Empty,
                EcuConfiguration = AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(project.Ecu) as IEcuConfiguration,
                ModuleConfiguration = AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(project.Rte) as IEcucModuleConfigurationValues,
            };

            var component = new RteGenerationControllerComponent();
            IRteGenerationController controller = component.RteGenerationController;
            try
            {
                Call(controller, args[0], args.Length > 1 && args[1] == "call", input, project);
            }
            catch (Exception ex) when (ex is TypeLoadException || ex is TypeInitializationException || ex is FileNotFoundException)
            {
                Console.WriteLine(args[0] + " needs WPF, which does not run here: " + ex.GetType().Name + ": " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine(args[0] + " failed: " + ex);
            }

            Console.WriteLine("Messages:");
            foreach (SubmittedMessageAdapter message in MessageLog.Submitted)
            {
                Console.WriteLine("  " + message);
            }

            Console.WriteLine("Rte module configuration:");
            PrintContainers(project.Rte.Containers, "  ");
            return 0;
        }

        private static void Call(IRteGenerationController controller, string method, bool callForm, BswPluginInput input, ExampleProject project)
        {
            IList<IRteInterventionPoint> points = new List<IRteInterventionPoint>();
            switch (method)
            {
                case "UpdateRteConfiguration": controller.UpdateRteConfiguration(input); break;
                case "UpdateNvRamAllocations": controller.UpdateNvRamAllocations(input); break;
                case "StartRTEGeneration": controller.StartRTEGeneration(input); break;
                case "ShowRteConfigurationDialog": controller.ShowRteConfigurationDialog(input); break;
                case "Run": controller.Run(input, input.WorkingDirectory, project.Ecu, project.Rte, false); break;
                case "UpdateTornetecRteConfiguration":
                    Console.WriteLine("Result: " + controller.UpdateTornetecRteConfiguration(project.ValueCollection, project.Rte, project.RootComposition, null));
                    break;
                case "GenerateRteComponent":
                    Console.WriteLine("Result: " + (callForm
                        ? controller.GenerateRteComponent(project.ValueCollection, project.Rte, input.GetModule<IRte_RteIntervention>())
                        : controller.GenerateRteComponent(input).Modules.FirstOrDefault()));
                    break;
                case "UpdateTestPointConfiguration":
                    points = input.GetModule<IRte>().RteIntervention?.RteInterventionPoint ?? points;
                    controller.UpdateTestPointConfiguration(project.Rte, ref points);
                    Console.WriteLine("Intervention points: " + string.Join(", ", points.Select(p => p.GetName())));
                    break;
                case "CheckTestPointCompatibility":
                    points = input.GetModule<IRte>().RteIntervention?.RteInterventionPoint ?? points;
                    Console.WriteLine("Compatible: " + controller.CheckTestPointCompatibility(project.Rte, ref points));
                    break;
                default: throw new ArgumentException("unknown part method " + method);
            }
        }

        private static void PrintContainers(IEnumerable<IEcucContainerValue> containers, string indent)
        {
            foreach (var container in containers)
            {
                Console.WriteLine(indent + container.ShortName.Value + " (" + EcucDefinitions.ShortName(container.DefinitionRef.Value) + ")");
                foreach (var parameter in container.ParameterValues)
                {
                    string value = (parameter as IEcucTextualParamValue)?.Value.Value ?? (parameter as IEcucNumericalParamValue)?.Value.Value?.ReadableContent();
                    Console.WriteLine(indent + "  " + EcucDefinitions.ShortName(parameter.DefinitionRef.Value) + " = " + value);
                }

                foreach (var reference in container.ReferenceValues)
                {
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
