// Stand-in for the host tool's automation facade (not part of the plug-in): facade elements and lists as a view over the domain model, domain-to-facade registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AutosarTopLevelStructure;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswBehavior;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswImplementation;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswOverview;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Constants;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.SwcBswMapping;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Communication;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.PortInterface;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SystemTemplate;
using D = torneTec.SystemDesk.DomainModel.AUTOSAR;
using DSwc = torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate;
using DCs = torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure;
using DBsw = torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate;
using DmElement = torneTec.SystemDesk.DomainModel.EntityFoundation.Core.BaseElement;
using DmReferrable = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;
using DmPackage = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IARPackage;

namespace torneTec.SystemDesk.Components.AutomationFacade.Internal
{
    // One facade element per domain element, made on first request: of class "Af" + the domain class name (or of its nearest base class that has one).
    public sealed class AutomationRegistry : IAutomationFacade
    {
        public static AutomationRegistry Instance { get; } = new AutomationRegistry();
        readonly ConditionalWeakTable<object, AfElement> map = new ConditionalWeakTable<object, AfElement>();
        public object GetAutomationEntity(object domainEntity) => domainEntity == null ? null : map.GetValue(domainEntity, Create);
        static AfElement Create(object entity)
        {
            Type type = null;
            for (var t = entity.GetType(); type == null && t != null; t = t.BaseType) type = typeof(AfElement).Assembly.GetType(typeof(AfElement).Namespace + ".Af" + t.Name);
            var element = (AfElement)Activator.CreateInstance(type ?? typeof(AfElement));
            element.Entity = entity;
            return element;
        }
    }

    // Name, path, parent and deletion are those of the domain element.
    public class AfElement : IAutomationBase, IAutomationBaseInternal
    {
        public object Entity { get; internal set; }
        public object Parent => Af<object>(((DmElement)Entity).Owner);
        public string ShortName { get => (Entity as DmReferrable)?.ShortName.Value; set => ((DmReferrable)Entity).ShortName.Value = value; }
        public string AUTOSARPathName => (Entity as DmReferrable)?.AUTOSARPathName;
        public void Delete() => ((DmElement)Entity).Delete();
        public string CreateNewDefaultName(string baseName, string suffix) => UniqueName((DmElement)Entity, baseName, suffix);
        public override string ToString() => AUTOSARPathName;
        internal static T Af<T>(object entity) where T : class => AutomationRegistry.Instance.GetAutomationEntity(entity) as T;
        internal static T Dm<T>(object element) where T : class => (element as IAutomationBaseInternal)?.Entity as T;
        internal static DmPackage Package(object entity) { var owner = ((DmElement)entity).Owner; while (owner != null && !(owner is DmPackage)) owner = owner.Owner; return owner as DmPackage; }
        internal static string UniqueName(DmElement owner, string baseName, string suffix = "")
        {
            var used = new HashSet<string>(owner?.Children.OfType<DmReferrable>().Select(c => c.ShortName.Value) ?? Enumerable.Empty<string>());
            string name = baseName + suffix;
            for (int i = 1; used.Contains(name); i++) name = baseName + "_" + i + suffix;
            return name;
        }
        protected static AfList<T> L<T>(IList list) where T : class => new AfList<T>(list);
    }

    public class AfElement<TDm> : AfElement where TDm : class { protected TDm E => (TDm)Entity; }

    // A live view of a domain list; AddNew creates the domain element through the list.
    public class AfList<T> : IAutomationList<T> where T : class
    {
        readonly IList list;
        public AfList(IList list) => this.list = list;
        public T[] Elements => list.Cast<object>().Select(AfElement.Af<T>).Where(e => e != null).ToArray();
        public int Count => list.Count;
        public T Item(string shortName) => Elements.FirstOrDefault(e => (e as AfElement)?.ShortName == shortName);
        public T AddNew(string shortName = null) => Add(list.GetType().GetMethod("AddNew", Type.EmptyTypes).Invoke(list, null), shortName);
        // Without a name, a new element is named after its kind, made unique among its siblings.
        public T Add(object entity, string shortName = null)
        {
            if (!list.Contains(entity)) list.Add(entity);
            if (entity is DmReferrable r && (shortName != null || r.ShortName.Value == null)) r.ShortName.Value = shortName ?? AfElement.UniqueName((DmElement)r.Owner, entity.GetType().Name);
            return AfElement.Af<T>(entity);
        }
        public void Remove(T item) => list.Remove(AfElement.Dm<object>(item));
        public void RemoveAt(int index) => list.RemoveAt(index);
        public int IndexOf(T item) => list.IndexOf(AfElement.Dm<object>(item));
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Elements).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class AfBoolean : IBoolean { readonly Action<bool> set; public AfBoolean(Action<bool> set) => this.set = set; public void SetValue(bool value) => set(value); }

    public class AfAutosar : AfElement<D.AutosarTopLevelStructure.IAutosar>, IAutosar { public IAutomationList<IARPackage> ArPackages => L<IARPackage>(E.ArPackages); }
    public class AfEcuConfiguration : AfAutosar, IEcuConfiguration
    {
        public IEcucValueCollection EcucValueCollection => Af<IEcucValueCollection>(((DomainModel.EntityFoundation.Core.IEcuConfiguration)Entity).EcucValueCollectionRef.Value);
    }
    public class AfARPackage : AfElement<DmPackage>, IARPackage
    {
        public IPackageableElements Elements => new AfPackageableElements(E.Elements);
        public IAutomationList<IARPackage> ArPackages => L<IARPackage>(E.ArPackages);
    }
    public class AfPackageableElements : AfList<IPackageableElement>, IPackageableElements
    {
        public AfPackageableElements(IList list) : base(list) { }
        public IEnumerable<ISenderReceiverInterface> SenderReceiverInterfaces => Elements.OfType<ISenderReceiverInterface>().ToArray();
        public IEnumerable<IImplementationDataType> ImplementationDataTypes => Elements.OfType<IImplementationDataType>().ToArray();
        public IImplementationDataType AddNewImplementationDataType(string shortName) => (IImplementationDataType)Add(new DCs.ImplementationDataTypes.ImplementationDataType(), shortName);
        public IBswModuleDescription AddNewBswModuleDescription(string shortName) => (IBswModuleDescription)Add(new DBsw.BswOverview.BswModuleDescription(), shortName);
        public IBswImplementation AddNewBswImplementation(string shortName) => (IBswImplementation)Add(new DBsw.BswImplementation.BswImplementation(), shortName);
        public ISwcBswMapping AddNewSwcBswMapping(string shortName) => (ISwcBswMapping)Add(new DCs.SwcBswMapping.SwcBswMapping(), shortName);
    }

    public class AfEcucValueCollection : AfElement<D.ECUCDescriptionTemplate.IEcucValueCollection>, IEcucValueCollection
    {
        public ISystem EcuExtractRef { get => Af<ISystem>(E.EcuExtractRef.Value); set => E.EcuExtractRef.Value = Dm<D.SystemTemplate.ISystem>(value); }
    }
    public class AfEcucModuleConfigurationValues : AfElement<D.ECUCDescriptionTemplate.IEcucModuleConfigurationValues>, IEcucModuleConfigurationValues
    {
        public IBswImplementation ModuleDescriptionRef { get => Af<IBswImplementation>(E.ModuleDescriptionRef.Value); set => E.ModuleDescriptionRef.Value = Dm<DBsw.BswImplementation.IBswImplementation>(value); }
        public string DefinitionRefPath => E.DefinitionRef.Value;
        public IAutosar RootAutosar => Af<IAutosar>(E.RootAutosar);
        // BSW elements go to a sub-package per element kind ("BswModuleDescriptions", ...) of the package holding this configuration.
        public IARPackage CreatePackageForBswElements(IARPackage package, string typeName, bool create)
        {
            if (package != null) return package;
            var list = Package(E)?.ArPackages ?? E.RootAutosar?.ArPackages;
            string name = (typeName.StartsWith("I") ? typeName.Substring(1) : typeName) + "s";
            var found = list?.FirstOrDefault(p => p.ShortName.Value == name);
            if (found == null && create && list != null) list.Add(found = new D.GenericStructure.GeneralTemplateClasses.ARPackage(name));
            return Af<IARPackage>(found);
        }
    }

    public class AfArSystem : AfElement<D.SystemTemplate.ISystem>, ISystem { public IAutomationList<IRootSwCompositionPrototype> RootSoftwareCompositions => L<IRootSwCompositionPrototype>(E.RootSoftwareCompositions); }
    public class AfRootSwCompositionPrototype : AfElement<D.SystemTemplate.IRootSwCompositionPrototype>, IRootSwCompositionPrototype
    {
        public ICompositionSwComponentType SoftwareCompositionTref { get => Af<ICompositionSwComponentType>(E.SoftwareCompositionTref.Value); set => E.SoftwareCompositionTref.Value = Dm<DSwc.Composition.ICompositionSwComponentType>(value); }
    }
    public class AfSwComponentPrototype : AfElement<DSwc.Composition.ISwComponentPrototype>, ISwComponentPrototype
    {
        public ISwComponentType TypeTref { get => Af<ISwComponentType>(E.TypeTref.Value); set => E.TypeTref.Value = Dm<DSwc.Components.ISwComponentType>(value); }
    }

    public class AfSwComponentType : AfElement<DSwc.Components.ISwComponentType>, ISwComponentType
    {
        public IPortPrototypes Ports => new AfPortPrototypes(E.Ports);
        public virtual IImplementationDataType GetImplementationDataTypeForApplicationDataType(IApplicationDataType applicationDataType) => null;
    }
    public class AfCompositionSwComponentType : AfSwComponentType, ICompositionSwComponentType
    {
        public IAutomationList<ISwComponentPrototype> Components => L<ISwComponentPrototype>(((DSwc.Composition.ICompositionSwComponentType)Entity).Components);
    }
    public class AfAtomicSwComponentType : AfSwComponentType, IAtomicSwComponentType
    {
        DSwc.Components.IAtomicSwComponentType Atomic => (DSwc.Components.IAtomicSwComponentType)Entity;
        public IAutomationList<ISwcInternalBehavior> InternalBehaviors => L<ISwcInternalBehavior>(Atomic.InternalBehaviors);
        // The implementation type mapped to the application type in a mapping set of one of the behaviours.
        public override IImplementationDataType GetImplementationDataTypeForApplicationDataType(IApplicationDataType applicationDataType) =>
            Af<IImplementationDataType>(Atomic.InternalBehaviors.SelectMany(ib => ib.DataTypeMappingRefs).SelectMany(set => set.DataTypeMaps)
                .FirstOrDefault(map => map.ApplicationDataTypeRef.Value != null && map.ApplicationDataTypeRef.Value == Dm<DSwc.Datatype.IApplicationDataType>(applicationDataType))?.ImplementationDataTypeRef.Value);
    }

    public class AfPortPrototypes : AfList<IPortPrototype>, IPortPrototypes
    {
        public AfPortPrototypes(IList list) : base(list) { }
        public IRPortPrototype AddNewRPortPrototype(string shortName) => (IRPortPrototype)Add(new DSwc.Components.RPortPrototype(), shortName);
        public IPPortPrototype AddNewPPortPrototype(string shortName) => (IPPortPrototype)Add(new DSwc.Components.PPortPrototype(), shortName);
    }
    public class AfPortPrototype : AfElement<DSwc.Components.IPortPrototype>, IPortPrototype
    {
        DomainModel.EntityFoundation.EntityDescriptors.ValueDescriptor<DSwc.PortInterface.IPortInterface> InterfaceTref =>
            (E as DSwc.Components.IRPortPrototype)?.RequiredInterfaceTref ?? (E as DSwc.Components.IPPortPrototype)?.ProvidedInterfaceTref;
        public IPortInterface GetInterface() => Af<IPortInterface>(InterfaceTref?.Value);
        // The new interface is placed in the package that (indirectly) holds the port's component type.
        public ISenderReceiverInterface SetNewSenderReceiverInterface()
        {
            var package = Package(E) ?? throw new InvalidOperationException("stand-in: port " + ShortName + " is not inside a package");
            var portInterface = (ISenderReceiverInterface)new AfPackageableElements(package.Elements).Add(new DSwc.PortInterface.SenderReceiverInterface());
            SetSenderReceiverInterface(portInterface);
            return portInterface;
        }
        public void SetSenderReceiverInterface(ISenderReceiverInterface portInterface) => InterfaceTref.Value = Dm<DSwc.PortInterface.IPortInterface>(portInterface);
        public virtual object GetRequiredComSpecs() => null;
    }
    public class AfRPortPrototype : AfPortPrototype, IRPortPrototype
    {
        public IRPortComSpecs RequiredComSpecs => new AfRPortComSpecs(((DSwc.Components.IRPortPrototype)Entity).RequiredComSpecs);
        // The domain element of the first required com spec.
        public override object GetRequiredComSpecs() => ((DSwc.Components.IRPortPrototype)Entity).RequiredComSpecs.FirstOrDefault();
    }
    public class AfPPortPrototype : AfPortPrototype, IPPortPrototype { }
    public class AfRPortComSpecs : AfList<IRPortComSpec>, IRPortComSpecs
    {
        public AfRPortComSpecs(IList list) : base(list) { }
        public INonqueuedReceiverComSpec AddNewNonqueuedReceiverComSpec() => (INonqueuedReceiverComSpec)Add(new DSwc.Communication.NonqueuedReceiverComSpec());
    }
    public class AfNonqueuedReceiverComSpec : AfElement<DSwc.Communication.INonqueuedReceiverComSpec>, INonqueuedReceiverComSpec
    {
        public IVariableDataPrototype DataElementRef { get => Af<IVariableDataPrototype>(E.DataElementRef.Value); set => E.DataElementRef.Value = Dm<DSwc.Datatype.IVariableDataPrototype>(value); }
    }

    public class AfSenderReceiverInterface : AfElement<DSwc.PortInterface.ISenderReceiverInterface>, ISenderReceiverInterface
    {
        public IAutomationList<IVariableDataPrototype> DataElements => L<IVariableDataPrototype>(E.DataElements);
        public IAutomationList<IInvalidationPolicy> InvalidationPolicys => L<IInvalidationPolicy>(E.InvalidationPolicys);
        public IBoolean SetNewIsService() { E.IsService.Value = false; return new AfBoolean(value => E.IsService.Value = value); }
    }
    // The domain model knows no invalidation (None = dontInvalidate), keeping the last value and replacing it.
    public class AfInvalidationPolicy : AfElement<DSwc.PortInterface.IInvalidationPolicy>, IInvalidationPolicy
    {
        public IVariableDataPrototype DataElementRef { get => Af<IVariableDataPrototype>(E.DataElementRef.Value); set => E.DataElementRef.Value = Dm<DSwc.Datatype.IVariableDataPrototype>(value); }
        public HandleInvalidEnum HandleInvalid
        {
            get => E.HandleInvalid.Value == DSwc.PortInterface.HandleInvalidEnum.None ? HandleInvalidEnum.dontInvalidate : E.HandleInvalid.Value == DSwc.PortInterface.HandleInvalidEnum.KeepLast ? HandleInvalidEnum.keep : HandleInvalidEnum.replace;
            set => E.HandleInvalid.Value = value == HandleInvalidEnum.dontInvalidate ? DSwc.PortInterface.HandleInvalidEnum.None : value == HandleInvalidEnum.keep ? DSwc.PortInterface.HandleInvalidEnum.KeepLast : DSwc.PortInterface.HandleInvalidEnum.Replace;
        }
    }

    public class AfApplicationDataType : AfElement, IApplicationDataType { }
    public class AfSwBaseType : AfElement, ISwBaseType { }
    public class AfImplementationDataType : AfElement<DCs.ImplementationDataTypes.IImplementationDataType>, IImplementationDataType
    {
        public string Category { get => E.Category.Value; set => E.Category.Value = value; }
        public string TypeEmitter { get => E.TypeEmitter.Value; set => E.TypeEmitter.Value = value; }
        public ISwBaseType BaseType { get => Af<ISwBaseType>(E.BaseTypeRef.Value); set => E.BaseTypeRef.Value = Dm<D.AsamHdo.BaseTypes.ISwBaseType>(value); }
        // The domain model has no computation methods.
        public ICompuMethod CompuMethod => null;
    }
    public class AfVariableDataPrototype : AfElement<DSwc.Datatype.IVariableDataPrototype>, IVariableDataPrototype
    {
        public IAutosarDataType TypeTref { get => Af<IAutosarDataType>(E.TypeTref.Value); set => E.TypeTref.Value = Dm<DSwc.Datatype.IAutosarDataType>(value); }
        public SwImplPolicyEnum SwImplPolicy { get => (SwImplPolicyEnum)E.SwImplPolicy.Value; set => E.SwImplPolicy.Value = (D.DataDictionary.SwImplPolicyEnum)value; }
        public IValueSpecification InitValue => Af<IValueSpecification>(E.InitValue.Value);
        public INumericalValueSpecification SetNewInitValueNumericalValueSpecification() => Af<INumericalValueSpecification>(E.InitValue.SetNew());
        public ISwDataDefProps GetOrCreateSwDataDefProps() => new AfSwDataDefProps(E);
    }
    public class AfArgumentDataPrototype : AfElement<DSwc.Datatype.IAutosarDataPrototype>, IArgumentDataPrototype
    {
        public IAutosarDataType TypeTref { get => Af<IAutosarDataType>(E.TypeTref.Value); set => E.TypeTref.Value = Dm<DSwc.Datatype.IAutosarDataType>(value); }
    }
    // The data element's own properties (the domain model keeps them on the data element).
    public class AfSwDataDefProps : ISwDataDefProps
    {
        readonly DSwc.Datatype.IVariableDataPrototype element;
        public AfSwDataDefProps(DSwc.Datatype.IVariableDataPrototype element) => this.element = element;
        public SwCalibrationAccessEnum SwCalibrationAccess { get => (SwCalibrationAccessEnum)element.SwCalibrationAccess.Value; set => element.SwCalibrationAccess.Value = (D.DataDictionary.SwCalibrationAccessEnum)value; }
    }
    public class AfNumericalValueSpecification : AfElement<DCs.Constants.NumericalValueSpecification>, INumericalValueSpecification, INumericalValueVariationPoint
    {
        public INumericalValueVariationPoint SetNewValue() { E.Value.Value = null; return this; }
        public void SetValue(double value) => E.Value.Value = new D.GenericStructure.VariantHandling.NumericalValueVariationPoint(value);
    }
    public class AfDataTypeMappingSet : AfElement<DSwc.Datatype.IDataTypeMappingSet>, IDataTypeMappingSet { public IAutomationList<IDataTypeMap> DataTypeMaps => L<IDataTypeMap>(E.DataTypeMaps); }
    public class AfDataTypeMap : AfElement<DSwc.Datatype.IDataTypeMap>, IDataTypeMap
    {
        public IApplicationDataType ApplicationDataTypeRef { get => Af<IApplicationDataType>(E.ApplicationDataTypeRef.Value); set => E.ApplicationDataTypeRef.Value = Dm<DSwc.Datatype.IApplicationDataType>(value); }
        public IImplementationDataType ImplementationDataTypeRef { get => Af<IImplementationDataType>(E.ImplementationDataTypeRef.Value); set => E.ImplementationDataTypeRef.Value = Dm<DCs.ImplementationDataTypes.IImplementationDataType>(value); }
    }

    public class AfSwcInternalBehavior : AfElement<DSwc.SwcInternalBehavior.ISwcInternalBehavior>, ISwcInternalBehavior
    {
        public bool SupportsMultipleInstantiation { get => E.SupportsMultipleInstantiation.Value; set => E.SupportsMultipleInstantiation.Value = value; }
        public IAutomationList<IRunnableEntity> Runnables => L<IRunnableEntity>(E.Runnables);
    }
    public class AfRunnableEntity : AfElement<DSwc.SwcInternalBehavior.IRunnableEntity>, IRunnableEntity
    {
        public string Symbol { get => E.Symbol.Value; set => E.Symbol.Value = value; }
        public double MinimumStartInterval { get => E.MinimumStartInterval.Value; set => E.MinimumStartInterval.Value = value; }
        public bool CanBeInvokedConcurrently { get => E.CanBeInvokedConcurrently.Value; set => E.CanBeInvokedConcurrently.Value = value; }
        public IAutomationList<IVariableAccess> DataReceivePointByArguments => L<IVariableAccess>(E.DataReceivePointByArguments);
        public IAutomationList<IVariableAccess> DataSendPoints => L<IVariableAccess>(E.DataSendPoints);
    }
    public class AfVariableAccess : AfElement<DSwc.SwcInternalBehavior.IVariableAccess>, IVariableAccess
    {
        public IAutosarVariableRef AccessedVariable => Af<IAutosarVariableRef>(E.AccessedVariable.Value);
        public IAutosarVariableRef SetNewAccessedVariable() => Af<IAutosarVariableRef>(E.AccessedVariable.SetNew());
    }
    public class AfAutosarVariableRef : AfElement<DSwc.Datatype.IAutosarVariableRef>, IAutosarVariableRef
    {
        public IVariableInAtomicSWCTypeInstanceRef AutosarVariableIref => Af<IVariableInAtomicSWCTypeInstanceRef>(E.AutosarVariableIref.Value);
        public IVariableDataPrototype LocalVariableRef { get => Af<IVariableDataPrototype>(E.LocalVariableRef.Value); set => E.LocalVariableRef.Value = Dm<DSwc.Datatype.IVariableDataPrototype>(value); }
        public IVariableInAtomicSWCTypeInstanceRef SetNewAutosarVariableIref() => Af<IVariableInAtomicSWCTypeInstanceRef>(E.AutosarVariableIref.Value = new DSwc.Datatype.VariableInstanceRef());
    }
    public class AfVariableInstanceRef : AfElement<DSwc.Datatype.IVariableInstanceRef>, IVariableInAtomicSWCTypeInstanceRef
    {
        public IPortPrototype PortPrototypeRef { get => Af<IPortPrototype>(E.PortPrototypeRef.Value); set => E.PortPrototypeRef.Value = Dm<DSwc.Components.IPortPrototype>(value); }
        public IDataPrototype TargetDataPrototypeRef { get => Af<IDataPrototype>(E.TargetDataPrototypeRef.Value); set => E.TargetDataPrototypeRef.Value = Dm<DSwc.Datatype.IVariableDataPrototype>(value); }
    }

    public class AfImplementation : AfElement<DCs.Implementation.IImplementation>, IImplementation
    {
        public ProgramminglanguageEnum ProgrammingLanguage { get => (ProgramminglanguageEnum)E.ProgrammingLanguage.Value; set => E.ProgrammingLanguage.Value = (DCs.Implementation.ProgramminglanguageEnum)value; }
        public ISwcBswMapping SwcBswMappingRef { get => Af<ISwcBswMapping>(E.SwcBswMappingRef.Value); set => E.SwcBswMappingRef.Value = Dm<DCs.SwcBswMapping.ISwcBswMapping>(value); }
    }
    public class AfSwcImplementation : AfImplementation, ISwcImplementation
    {
        DSwc.SwcImplementation.ISwcImplementation Swc => (DSwc.SwcImplementation.ISwcImplementation)Entity;
        public ISwcInternalBehavior BehaviorRef { get => Af<ISwcInternalBehavior>(Swc.BehaviorRef.Value); set => Swc.BehaviorRef.Value = Dm<DSwc.SwcInternalBehavior.ISwcInternalBehavior>(value); }
    }
    public class AfBswImplementation : AfImplementation, IBswImplementation
    {
        DBsw.BswImplementation.IBswImplementation Bsw => (DBsw.BswImplementation.IBswImplementation)Entity;
        public IBswInternalBehavior BehaviorRef { get => Af<IBswInternalBehavior>(Bsw.BehaviorRef.Value); set => Bsw.BehaviorRef.Value = Dm<DBsw.BswBehavior.IBswInternalBehavior>(value); }
    }
    public class AfSwcBswMapping : AfElement<DCs.SwcBswMapping.ISwcBswMapping>, ISwcBswMapping
    {
        public IBswInternalBehavior BswBehaviorRef { get => Af<IBswInternalBehavior>(E.BswBehaviorRef.Value); set => E.BswBehaviorRef.Value = Dm<DBsw.BswBehavior.IBswInternalBehavior>(value); }
        public ISwcInternalBehavior SwcBehaviorRef { get => Af<ISwcInternalBehavior>(E.SwcBehaviorRef.Value); set => E.SwcBehaviorRef.Value = Dm<DSwc.SwcInternalBehavior.ISwcInternalBehavior>(value); }
    }
    public class AfBswModuleDescription : AfElement<DBsw.BswOverview.IBswModuleDescription>, IBswModuleDescription { public IAutomationList<IBswInternalBehavior> InternalBehaviors => L<IBswInternalBehavior>(E.InternalBehaviors); }
    public class AfBswInternalBehavior : AfElement, IBswInternalBehavior { }
}
