// Stand-in for the host tool's ECU configuration services (not part of the plug-in): wrapper creation, export, message conversion.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCParameterDefTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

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
        // T fits when the module's definition is one of the [DefinitionRef]/[RefinedDefinitionRef] paths of T or its bases and, when the
        // model holds that module definition (an EcucModuleDef at the path), the definition declares every container, parameter and
        // reference of T. A module whose definition is not in the model uses the definition T was generated from.
        public static T CreateWrapper<T>(IEcucModuleConfigurationValues module, CreateWrapperConfig config = null) where T : class, IModule
        {
            var definitions = Module.DefinitionsOf(typeof(T));
            var moduleDef = module == null ? null : BaseElement.FindInModel<IEcucModuleDef>(module).FirstOrDefault(d => d.AUTOSARPathName == module.DefinitionReference());
            if (module == null || !definitions.Contains(module.DefinitionReference()) || moduleDef != null && !Fits(typeof(T), typeof(Module), moduleDef.Containers, null))
            {
                if (config != null && module != null) config.FailureReason = CreateWrapperConfigFailureReason.ModuleDefinitionNotFound;
                return null;
            }
            var wrapper = (Module)Wrappers.Create(typeof(T), typeof(Module));
            wrapper.Attach(module, typeof(T), definitions, config?.ModuleManager);
            return (T)(object)wrapper;
        }

        static bool Fits(Type itf, Type baseType, IEnumerable<IEcucContainerDef> containers, IEcucContainerDef self)
        {
            foreach (var p in Wrappers.Properties(itf, baseType))
            {
                var itemType = EcucValueSync.ItemType(p.PropertyType);
                var def = itemType == null ? null : containers.FirstOrDefault(c => c.ShortName.Value == p.Name);
                if (itemType != null ? def == null || !Fits(itemType, typeof(ContainerBase), def.SubContainers, def)
                    : self == null || !(p.Name.EndsWith("Ref", StringComparison.Ordinal) ? self.References : self.Parameters).Any(d => d.ShortName.Value == p.Name)) return false;
            }
            return true;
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
