// Stand-in for the host tool's BSW plug-in base (not part of the plug-in): automation helpers over the automation facade.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Components.AutomationFacade.Internal;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SystemTemplate;

namespace torneTec.SystemDesk.BSWPluginBase.Automation
{
    public static class AutomationHelper
    {
        public const string ImplementationPrefix = "Impl_";
        public const string InternalBehaviorPrefix = "IB_";
        public const string MappingSetPackage = "DataTypeMappingSets";

        public static IRootSwCompositionPrototype GetEcuSoftwareComposition(IEcucValueCollection valueCollection) =>
            valueCollection?.EcuExtractRef?.RootSoftwareCompositions.FirstOrDefault();

        // The SWC implementation mapped to the module's BSW implementation, else the one named after the module; missing parts
        // (component type named after the module, its internal behavior, the implementation) are created.
        public static ISwcImplementation CreateOrGetImplementation(IEcucValueCollection valueCollection, IEcucModuleConfigurationValues module, IARPackage package = null)
        {
            string name = module.ShortName;
            var mapping = module.ModuleDescriptionRef?.SwcBswMappingRef;
            var implementations = AllElements(module.RootAutosar?.ArPackages).OfType<ISwcImplementation>().ToList();
            var implementation = implementations.FirstOrDefault(i => mapping != null && (i.SwcBswMappingRef == mapping || (mapping.SwcBehaviorRef != null && i.BehaviorRef == mapping.SwcBehaviorRef)))
                ?? implementations.FirstOrDefault(i => i.ShortName == ImplementationPrefix + name);
            if (implementation?.BehaviorRef != null)
            {
                return implementation;
            }

            var typePackage = module.CreatePackageForBswElements(package, nameof(IAtomicSwComponentType), true);
            var type = typePackage.Elements.OfType<IAtomicSwComponentType>().FirstOrDefault(t => t.ShortName == name)
                ?? (IAtomicSwComponentType)((AfPackageableElements)typePackage.Elements).Add(new DomainModel.AUTOSAR.SWComponentTemplate.Components.AtomicSwComponentType(), name);
            var behavior = type.InternalBehaviors.FirstOrDefault() ?? type.InternalBehaviors.AddNew(InternalBehaviorPrefix + name);
            if (implementation == null)
            {
                var implementationPackage = module.CreatePackageForBswElements(package, nameof(ISwcImplementation), true);
                implementation = (ISwcImplementation)((AfPackageableElements)implementationPackage.Elements).Add(new DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation.SwcImplementation(), ImplementationPrefix + name);
            }

            implementation.BehaviorRef = behavior;
            return implementation;
        }

        public static ISwComponentPrototype CreateOrGetSwComponentPrototype(IRootSwCompositionPrototype rootComposition, IAtomicSwComponentType type)
        {
            var components = rootComposition.SoftwareCompositionTref.Components;
            var prototype = components.FirstOrDefault(c => c.TypeTref == type);
            if (prototype == null)
            {
                prototype = components.AddNew(type.ShortName);
                prototype.TypeTref = type;
            }

            return prototype;
        }

        // The behavior's mapping set of that name, else one of that name in the package (default: sub-package "DataTypeMappingSets"
        // of the component type's package), else a new one there.
        public static IDataTypeMappingSet CreateOrGetDataTypeMappingSet(ISwcInternalBehavior behavior, IARPackage package, string name)
        {
            var references = ((DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior)((IAutomationBaseInternal)behavior).Entity).DataTypeMappingRefs;
            var set = AfElement.Af<IDataTypeMappingSet>(references.FirstOrDefault(s => s?.ShortName.Value == name));
            if (set == null)
            {
                var typePackage = (behavior.Parent as IAutomationBase)?.Parent as IARPackage;
                var target = package ?? typePackage?.ArPackages.Item(MappingSetPackage) ?? typePackage?.ArPackages.AddNew(MappingSetPackage)
                    ?? throw new InvalidOperationException($"No package to create the data type mapping set '{name}' in.");
                set = target.Elements.OfType<IDataTypeMappingSet>().FirstOrDefault(s => s.ShortName == name)
                    ?? (IDataTypeMappingSet)((AfPackageableElements)target.Elements).Add(new DomainModel.AUTOSAR.SWComponentTemplate.Datatype.DataTypeMappingSet(), name);
                references.Add(AfElement.Dm<DomainModel.AUTOSAR.SWComponentTemplate.Datatype.IDataTypeMappingSet>(set));
            }

            return set;
        }

        private static IEnumerable<IPackageableElement> AllElements(IEnumerable<IARPackage> packages) =>
            packages?.SelectMany(p => p.Elements.Concat(AllElements(p.ArPackages))) ?? Enumerable.Empty<IPackageableElement>();
    }
}
