// Stand-in for the host tool's ECU configuration services (not part of the plug-in): wrapper creation, export, message conversion.
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;

namespace torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util
{
    public enum CreateWrapperConfigFailureReason { None, ModuleDefinitionNotFound }

    public class CreateWrapperConfig
    {
        public ModuleManager ModuleManager { get; set; }
        public CreateWrapperConfigFailureReason FailureReason { get; internal set; }
    }

    public static class EcucModuleConfigurationValuesExtension
    {
        public static string DefinitionReference(this IEcucModuleConfigurationValues module) => module.DefinitionRef.Value;
    }

    public static class WrapperCreator
    {
        // T fits when the module's definition is one of the [DefinitionRef]/[RefinedDefinitionRef] paths of T or its bases.
        public static T CreateWrapper<T>(IEcucModuleConfigurationValues module, CreateWrapperConfig config = null) where T : class, IModule
        {
            var definitions = Module.DefinitionsOf(typeof(T));
            if (module == null || !definitions.Contains(module.DefinitionReference()))
            {
                if (config != null && module != null) config.FailureReason = CreateWrapperConfigFailureReason.ModuleDefinitionNotFound;
                return null;
            }
            var wrapper = (Module)Wrappers.Create(typeof(T), typeof(Module));
            wrapper.Attach(module, typeof(T), definitions, config?.ModuleManager);
            return (T)(object)wrapper;
        }
    }
}

namespace torneTec.SystemDesk.Libraries.EcuConfigurationServices.ImportExport
{
    public enum EnumImportExportResult { Success, Error }

    public enum ExportUnresolvedModuleInternalRefBehavior { Report, AlwaysRemove }

    public static class EntityExport
    {
        public static EnumImportExportResult Export(IEcucModuleConfigurationValues module, IModule wrapper) => Export(module, wrapper, ExportUnresolvedModuleInternalRefBehavior.Report);

        // Unresolvable references are not written; they are reported in Module.ImportExportResult, except references
        // into the module itself under AlwaysRemove, which are dropped silently.
        public static EnumImportExportResult Export(IEcucModuleConfigurationValues module, IModule wrapper, ExportUnresolvedModuleInternalRefBehavior behavior) =>
            EcucValueSync.Export(module, (Module)wrapper, behavior == ExportUnresolvedModuleInternalRefBehavior.AlwaysRemove) ? EnumImportExportResult.Success : EnumImportExportResult.Error;
    }
}

namespace torneTec.SystemDesk.Libraries.EcuConfigurationServices.Messages
{
    public static class MessageExtensions
    {
        public static RawMessage ToRawMessage(this CmnEcuConfigBaseServices.Messages.IMessage message)
        {
            var raw = RawMessage.CreateMessage("EcuConfigurationServices", 0, 0, 0, message.Severity, DialogFormat.TextOnly, null);
            raw.AddParameter(ParameterLinkItem.Create(message.Text));
            return raw;
        }
    }
}
