// Stand-in for the host tool's BSW plug-in base (not part of the plug-in): plug-in input and results, plug-in manager access.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
using DmEcuConfiguration = torneTec.SystemDesk.DomainModel.EntityFoundation.Core.IEcuConfiguration;
using DmModuleValues = torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues;
using DmSystem = torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate.ISystem;

namespace torneTec.SystemDesk.BSWPluginBase.PluginInterface
{
    public interface IBswPluginArgument
    {
        string Name { get; }
        string Value { get; }
    }

    public interface IBswPluginInput
    {
        DmEcuConfiguration EcuConfigurationEntity { get; }
        DmModuleValues ModuleConfigurationEntity { get; }
        DmSystem SystemEntity { get; }
        bool InteractiveMode { get; }
        string CommandLine { get; }
        IEnumerable<IBswPluginArgument> Arguments { get; }
        string WorkingDirectory { get; }
        T GetModule<T>() where T : class, IModule;
        void ReportProgress(string text, int percent);
    }

    public interface IPluginResults
    {
        IModule[] Modules { get; set; }
        string[] GeneratedArtifactFiles { get; set; }
    }

    public class PluginResults : IPluginResults
    {
        public IModule[] Modules { get; set; }
        public string[] GeneratedArtifactFiles { get; set; }
    }

    public class CannotSatisfyModuleInterfaceException : Exception
    {
        public CannotSatisfyModuleInterfaceException(string message) : base(message) { }
    }

    public class BswPluginArgument : IBswPluginArgument
    {
        public BswPluginArgument(string name, string value) { Name = name; Value = value; }
        public string Name { get; }
        public string Value { get; }
    }

    // What the host hands to a plug-in command: the entities, and module wrappers created on request.
    public class BswPluginInput : Components.BswAutomationBase.PluginInterface.ICustomBswPluginInput
    {
        private readonly List<IModule> modules = new List<IModule>();

        public DmEcuConfiguration EcuConfigurationEntity { get; set; }
        public DmModuleValues ModuleConfigurationEntity { get; set; }
        public DmSystem SystemEntity { get; set; }
        public bool InteractiveMode { get; set; }
        public string CommandLine { get; set; }
        public IEnumerable<IBswPluginArgument> Arguments { get; set; } = new List<IBswPluginArgument>();
        public string WorkingDirectory { get; set; }
        public Components.AutomationFacade.IEcuConfiguration EcuConfiguration { get; set; }
        public Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues ModuleConfiguration { get; set; }
        public List<KeyValuePair<string, int>> ReportedProgress { get; } = new List<KeyValuePair<string, int>>();

        public void ReportProgress(string text, int percent) => ReportedProgress.Add(new KeyValuePair<string, int>(text, percent));

        // The plug-in's own module first, then the other modules of the ECU configuration; one wrapper per module and interface.
        public T GetModule<T>() where T : class, IModule
        {
            T found = modules.OfType<T>().FirstOrDefault();
            if (found != null)
            {
                return found;
            }

            foreach (DmModuleValues module in CandidateModules())
            {
                found = WrapperCreator.CreateWrapper<T>(module);
                if (found != null)
                {
                    modules.Add(found);
                    return found;
                }
            }

            throw new CannotSatisfyModuleInterfaceException("No module configuration satisfies the module interface " + typeof(T).FullName + ".");
        }

        private IEnumerable<DmModuleValues> CandidateModules()
        {
            if (ModuleConfigurationEntity != null)
            {
                yield return ModuleConfigurationEntity;
            }

            var collection = EcuConfigurationEntity?.EcucValueCollectionRef.Value;
            if (collection == null)
            {
                yield break;
            }

            foreach (var entry in collection.EcucValues)
            {
                var module = entry.EcucModuleConfigurationValuesRef?.Value;
                if (module != null && module != ModuleConfigurationEntity)
                {
                    yield return module;
                }
            }
        }
    }
}

namespace torneTec.SystemDesk.Components.BswAutomationBase.PluginInterface
{
    public interface ICustomBswPluginInput : BSWPluginBase.PluginInterface.IBswPluginInput
    {
        AutomationFacade.IEcuConfiguration EcuConfiguration { get; }
        AutomationFacade.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues ModuleConfiguration { get; }
    }
}

namespace torneTec.SystemDesk.Components.BswPluginManager
{
    public class BswGenerator
    {
        public bool IsRunning { get; set; }
    }

    // Runs a host plug-in command on a module configuration. The host's plug-ins are not part of the stand-in: no command runs.
    public class BswPluginRunner
    {
        public object RunBswPlugin(DomainModel.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues module, string commandName) => null;
    }

    public static class BswPluginManagerComponentAccess
    {
        public static BswGenerator BswGenerator { get; } = new BswGenerator();
        public static BswPluginRunner BswPluginManager { get; } = new BswPluginRunner();
    }
}
