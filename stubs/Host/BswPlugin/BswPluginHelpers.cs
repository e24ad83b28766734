// Stand-in for the host tool's BSW plug-in base (not part of the plug-in): instance references, name checks, synchronized container lists, BSW helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using torneTec.CmnEcuConfigBaseServices;
using DmReferrable = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;
using DmModuleValues = torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues;
using DmValueCollection = torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate.IEcucValueCollection;
using DmBswImplementation = torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation.IBswImplementation;
using DmPackage = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IARPackage;
using BaseElement = torneTec.SystemDesk.DomainModel.EntityFoundation.Core.BaseElement;
using DmSwcImplementation = torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation.ISwcImplementation;

namespace torneTec.SystemDesk.BSWPluginBase
{
    // An instance reference is stored as the AUTOSAR paths of its context elements and of its target, joined by Separator;
    // a plain path is an instance reference without context.
    public static class InstanceRefHelper
    {
        public const char Separator = ';';

        public class ResolvedIref
        {
            public Dictionary<string, List<DmReferrable>> Context { get; } = new Dictionary<string, List<DmReferrable>>();
            public DmReferrable Target { get; set; }
        }

        public static ResolvedIref Resolve(IModule module, string instanceRef) =>
            Resolve(instanceRef, path => ((Module)module).GetModuleManager().GetRefTargetObject(path));

        public static ResolvedIref Resolve(DmModuleValues module, string instanceRef) =>
            Resolve(instanceRef, path => BaseElement.FindInModel<DmReferrable>(module).FirstOrDefault(e => e.AUTOSARPathName == path));

        private static ResolvedIref Resolve(string instanceRef, Func<string, object> resolvePath)
        {
            var result = new ResolvedIref();
            if (string.IsNullOrEmpty(instanceRef))
            {
                return result;
            }

            string[] paths = instanceRef.Split(Separator);
            for (int i = 0; i < paths.Length - 1; i++)
            {
                if (resolvePath(paths[i]) is DmReferrable element)
                {
                    string kind = GetKind(element);
                    if (!result.Context.TryGetValue(kind, out var list))
                    {
                        result.Context.Add(kind, list = new List<DmReferrable>());
                    }

                    list.Add(element);
                }
            }

            result.Target = resolvePath(paths[paths.Length - 1]) as DmReferrable;
            return result;
        }

        public static string Create(IEnumerable context, object target) =>
            string.Join(Separator.ToString(), context.Cast<object>().Concat(new[] { target }).Select(GetPath));

        public static string CreateAF(Components.AutomationFacade.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable[] context, Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Datatype.IVariableDataPrototype target) =>
            Create(context, target);

        private static string GetPath(object element) =>
            (element as DmReferrable)?.AUTOSARPathName ?? (element as Components.AutomationFacade.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable)?.AUTOSARPathName ?? string.Empty;

        // The AUTOSAR element kind, e.g. RPortPrototype -> R-PORT-PROTOTYPE.
        public static string GetKind(object element) =>
            Regex.Replace(element.GetType().Name, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", "-").ToUpperInvariant();
    }

    public class ElementCheckResult
    {
        public static ElementCheckResult Empty { get; } = new ElementCheckResult(null);

        public ElementCheckResult(Exception exception) => Exception = exception;

        public Exception Exception { get; }
        public string MessageText => Exception?.Message ?? string.Empty;

        public static implicit operator bool(ElementCheckResult result) => result != null && result.Exception == null;
    }

    public static class ElementCheckResultHelper
    {
        public static ElementCheckResult StringConfirmsPattern(string value, string pattern) =>
            value != null && Regex.IsMatch(value, "^(?:" + pattern + ")$")
                ? ElementCheckResult.Empty
                : new ElementCheckResult(new ArgumentException($"'{value}' does not match the pattern '{pattern}'."));

        public static ElementCheckResult IsStringAutosarIdentifier(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new ElementCheckResult(new ArgumentException("The name must not be empty."));
            }

            if (value.Length > 128)
            {
                return new ElementCheckResult(new ArgumentException($"'{value}' is longer than 128 characters."));
            }

            return StringConfirmsPattern(value, "[a-zA-Z][a-zA-Z0-9_]*");
        }
    }

    // Containers obtained through CreateOrGetContainer are kept; all others are removed when the list is disposed.
    public sealed class SynchronizedContainerList<T> : IDisposable where T : class, IModuleContainer
    {
        private readonly IContainers<T> containers;
        private readonly List<T> used = new List<T>();

        public SynchronizedContainerList(IContainers<T> containers) => this.containers = containers;

        public T CreateOrGetContainer(string name, Func<T, bool> match)
        {
            T container = containers.FirstOrDefault(match) ?? containers.AddNew(name);
            if (!used.Contains(container))
            {
                used.Add(container);
            }

            return container;
        }

        public void Dispose()
        {
            for (int i = containers.Count - 1; i >= 0; i--)
            {
                if (!used.Contains(containers[i]))
                {
                    containers.RemoveAt(i);
                }
            }
        }
    }

    public static class BswcHelper
    {
        public const string ImplementationPrefix = "Impl_";

        public static List<DmBswImplementation> GetBswImplementations(DmValueCollection valueCollection) =>
            BaseElement.FindInModel<DmBswImplementation>(valueCollection).ToList();

        // The SWC implementation whose behavior is mapped to the module's BSW implementation, else the one named after the module;
        // created in the given package (or the module's package) when there is none.
        public static DmSwcImplementation CreateOrGetSwcImplementation(DmValueCollection valueCollection, DmModuleValues module, DmPackage package = null)
        {
            string name = ImplementationPrefix + module.ShortName.Value;
            var behavior = module.ModuleDescriptionRef.Value?.SwcBswMappingRef.Value?.SwcBehaviorRef.Value;
            var implementations = BaseElement.FindInModel<DmSwcImplementation>(module);
            var implementation = implementations.FirstOrDefault(i => behavior != null && i.BehaviorRef.Value == behavior) ?? implementations.FirstOrDefault(i => i.ShortName.Value == name);
            if (implementation == null)
            {
                var target = package ?? module.Owner as DmPackage ?? throw new InvalidOperationException($"No package to create the SWC implementation of '{module.ShortName.Value}' in.");
                implementation = target.Elements.AddNewSwcImplementation();
                implementation.ShortName.Set(name);
                implementation.BehaviorRef.Set(behavior);
            }

            return implementation;
        }
    }
}
