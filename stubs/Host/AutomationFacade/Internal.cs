// Stand-in for the host tool's automation facade (not part of the plug-in): in-memory facade elements, element lists, DM-to-facade registry.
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
using DmReferrable = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;

namespace torneTec.SystemDesk.Components.AutomationFacade.Internal
{
    // One facade element per domain entity: Entity registers the pair, GetAutomationEntity finds it.
    public sealed class AutomationRegistry : IAutomationFacade
    {
        public static AutomationRegistry Instance { get; } = new AutomationRegistry();
        readonly ConditionalWeakTable<object, object> map = new ConditionalWeakTable<object, object>();
        public object GetAutomationEntity(object domainEntity) => domainEntity != null && map.TryGetValue(domainEntity, out var element) ? element : null;
        internal void Map(object domainEntity, object element) { if (domainEntity == null) return; map.Remove(domainEntity); map.Add(domainEntity, element); }
    }

    internal interface IAfList { IEnumerable<object> Items { get; } void RemoveItem(object item); }

    // Base of all facade elements; name and path read through the domain entity when one is attached.
    public class AfElement : IAutomationBaseInternal
    {
        readonly Dictionary<string, object> slots = new Dictionary<string, object>();
        internal readonly List<IAfList> lists = new List<IAfList>();
        internal IAfList Container;
        string shortName;
        object entity;
        public object Parent { get; internal set; }
        public object Entity { get => entity; set { entity = value; AutomationRegistry.Instance.Map(value, this); } }
        public string ShortName { get => entity is DmReferrable r ? r.ShortName.Value : shortName; set { if (entity is DmReferrable r) r.ShortName.Set(value); else shortName = value; } }
        public string AUTOSARPathName => entity is DmReferrable r ? r.AUTOSARPathName : Ancestor<IReferrable>()?.AUTOSARPathName + "/" + ShortName;
        public T Ancestor<T>() where T : class { object p = Parent; while (p != null && !(p is T)) p = (p as AfElement)?.Parent; return p as T; }
        public void Delete() => Container?.RemoveItem(this);
        public string CreateNewDefaultName(string baseName, string suffix)
        {
            var used = new HashSet<string>(lists.SelectMany(l => l.Items).OfType<AfElement>().Select(e => e.ShortName));
            string name = baseName + suffix;
            for (int i = 1; used.Contains(name); i++) name = baseName + "_" + i + suffix;
            return name;
        }
        protected TList Slot<TList>(Func<TList> create, [CallerMemberName] string name = null) => (TList)(slots.TryGetValue(name, out var s) ? s : slots[name] = create());
        protected AfList<T> L<T>(Func<T> make = null, [CallerMemberName] string name = null) where T : class => Slot(() => new AfList<T>(this, make), name);
        public override string ToString() => AUTOSARPathName;
    }

    public class AfList<T> : IAutomationList<T>, IAfList where T : class
    {
        readonly List<T> items = new List<T>();
        readonly AfElement owner;
        readonly Func<T> make;
        public AfList(AfElement owner, Func<T> make = null) { this.owner = owner; this.make = make; owner?.lists.Add(this); }
        public T[] Elements => items.ToArray();
        public int Count => items.Count;
        public T Item(string shortName) => items.FirstOrDefault(i => (i as AfElement)?.ShortName == shortName);
        public T AddNew(string shortName = null) => Add(make != null ? make() : throw new NotSupportedException("stand-in: AddNew of " + typeof(T).Name), shortName);
        public TNew AddNew<TNew>(string shortName = null) where TNew : AfElement, T, new() => Add(new TNew(), shortName);
        public TNew Add<TNew>(TNew item, string shortName = null) where TNew : T
        {
            if (item is AfElement e)
            {
                e.Container?.RemoveItem(e);
                string typeName = e.GetType().Name.StartsWith("Af") ? e.GetType().Name.Substring(2) : e.GetType().Name;
                if (shortName != null || e.ShortName == null) e.ShortName = shortName ?? owner?.CreateNewDefaultName(typeName, "") ?? typeName;
                e.Parent = owner;
                e.Container = this;
            }
            items.Add(item);
            return item;
        }
        public void Remove(T item) => ((IAfList)this).RemoveItem(item);
        public void RemoveAt(int index) => Remove(items[index]);
        public int IndexOf(T item) => items.IndexOf(item);
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Elements).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        IEnumerable<object> IAfList.Items => items;
        void IAfList.RemoveItem(object item) { if (item is T t && items.Remove(t) && t is AfElement e) { e.Parent = null; e.Container = null; } }
    }

    public class AfAutosar : AfElement, IAutosar { public IAutomationList<IARPackage> ArPackages => L<IARPackage>(() => new AfARPackage()); }
    public class AfEcuConfiguration : AfAutosar, IEcuConfiguration { public IEcucValueCollection EcucValueCollection { get; set; } }

    public class AfARPackage : AfElement, IARPackage
    {
        public IPackageableElements Elements => Slot(() => new AfPackageableElements(this));
        public IAutomationList<IARPackage> ArPackages => L<IARPackage>(() => new AfARPackage());
    }

    public class AfPackageableElements : AfList<IPackageableElement>, IPackageableElements
    {
        public AfPackageableElements(AfElement owner) : base(owner) { }
        public IEnumerable<ISenderReceiverInterface> SenderReceiverInterfaces => this.OfType<ISenderReceiverInterface>().ToArray();
        public IEnumerable<IImplementationDataType> ImplementationDataTypes => this.OfType<IImplementationDataType>().ToArray();
        public IImplementationDataType AddNewImplementationDataType(string shortName) => AddNew<AfImplementationDataType>(shortName);
        public IBswModuleDescription AddNewBswModuleDescription(string shortName) => AddNew<AfBswModuleDescription>(shortName);
        public IBswImplementation AddNewBswImplementation(string shortName) => AddNew<AfBswImplementation>(shortName);
        public ISwcBswMapping AddNewSwcBswMapping(string shortName) => AddNew<AfSwcBswMapping>(shortName);
    }

    public class AfBoolean : IBoolean { public bool Value { get; set; } public void SetValue(bool value) => Value = value; }

    public class AfEcucValueCollection : AfElement, IEcucValueCollection { public ISystem EcuExtractRef { get; set; } }

    public class AfEcucModuleConfigurationValues : AfElement, IEcucModuleConfigurationValues
    {
        public IBswImplementation ModuleDescriptionRef { get; set; }
        public string DefinitionRefPath { get; set; }
        public IAutosar RootAutosar => Ancestor<IAutosar>();
        // BSW elements go to a sub-package per element kind ("BswModuleDescriptions", ...) of the package holding this configuration.
        public IARPackage CreatePackageForBswElements(IARPackage package, string typeName, bool create)
        {
            if (package != null) return package;
            var list = Ancestor<IARPackage>()?.ArPackages ?? RootAutosar?.ArPackages;
            string name = (typeName.StartsWith("I") ? typeName.Substring(1) : typeName) + "s";
            return list?.Item(name) ?? (create ? list?.AddNew(name) : null);
        }
    }

    public class AfSystem : AfElement, ISystem { public IAutomationList<IRootSwCompositionPrototype> RootSoftwareCompositions => L<IRootSwCompositionPrototype>(() => new AfRootSwCompositionPrototype()); }
    public class AfRootSwCompositionPrototype : AfElement, IRootSwCompositionPrototype { public ICompositionSwComponentType SoftwareCompositionTref { get; set; } }
    public class AfSwComponentPrototype : AfElement, ISwComponentPrototype { public ISwComponentType TypeTref { get; set; } }

    public abstract class AfSwComponentType : AfElement, ISwComponentType
    {
        public IPortPrototypes Ports => Slot(() => new AfPortPrototypes(this));
        public virtual IImplementationDataType GetImplementationDataTypeForApplicationDataType(IApplicationDataType applicationDataType) => null;
    }
    public class AfCompositionSwComponentType : AfSwComponentType, ICompositionSwComponentType { public IAutomationList<ISwComponentPrototype> Components => L<ISwComponentPrototype>(() => new AfSwComponentPrototype()); }
    public class AfAtomicSwComponentType : AfSwComponentType, IAtomicSwComponentType
    {
        public IAutomationList<ISwcInternalBehavior> InternalBehaviors => L<ISwcInternalBehavior>(() => new AfSwcInternalBehavior());
        // The implementation type mapped to the application type (same path) in a mapping set of one of the behaviours.
        public override IImplementationDataType GetImplementationDataTypeForApplicationDataType(IApplicationDataType applicationDataType) =>
            InternalBehaviors.SelectMany(ib => ib.DataTypeMappingRefs).Where(set => set != null).SelectMany(set => set.DataTypeMaps)
                .FirstOrDefault(map => map.ApplicationDataTypeRef != null && map.ApplicationDataTypeRef.AUTOSARPathName == applicationDataType?.AUTOSARPathName)?.ImplementationDataTypeRef;
    }

    public class AfPortPrototypes : AfList<IPortPrototype>, IPortPrototypes
    {
        public AfPortPrototypes(AfElement owner) : base(owner) { }
        public IRPortPrototype AddNewRPortPrototype(string shortName) => AddNew<AfRPortPrototype>(shortName);
        public IPPortPrototype AddNewPPortPrototype(string shortName) => AddNew<AfPPortPrototype>(shortName);
    }
    public abstract class AfPortPrototype : AfElement, IPortPrototype
    {
        public IPortInterface Interface { get; set; }
        public IPortInterface GetInterface() => Interface;
        // The new interface is placed in the package that (indirectly) holds the port's component type.
        public ISenderReceiverInterface SetNewSenderReceiverInterface()
        {
            var elements = Ancestor<IARPackage>()?.Elements as AfPackageableElements ?? throw new InvalidOperationException("stand-in: port " + ShortName + " is not inside a package");
            var portInterface = elements.AddNew<AfSenderReceiverInterface>();
            Interface = portInterface;
            return portInterface;
        }
        public void SetSenderReceiverInterface(ISenderReceiverInterface portInterface) => Interface = portInterface;
        public virtual object GetRequiredComSpecs() => null;
    }
    public class AfRPortPrototype : AfPortPrototype, IRPortPrototype
    {
        public IRPortComSpecs RequiredComSpecs => Slot(() => new AfRPortComSpecs(this));
        // The domain entity behind the first required com spec.
        public override object GetRequiredComSpecs() => (RequiredComSpecs.Elements.FirstOrDefault() as IAutomationBaseInternal)?.Entity;
    }
    public class AfPPortPrototype : AfPortPrototype, IPPortPrototype { }
    public class AfRPortComSpecs : AfList<IRPortComSpec>, IRPortComSpecs
    {
        public AfRPortComSpecs(AfElement owner) : base(owner) { }
        public INonqueuedReceiverComSpec AddNewNonqueuedReceiverComSpec() => AddNew<AfNonqueuedReceiverComSpec>();
    }
    public class AfNonqueuedReceiverComSpec : AfElement, INonqueuedReceiverComSpec { public IVariableDataPrototype DataElementRef { get; set; } }

    public abstract class AfPortInterface : AfElement, IPortInterface { }
    public class AfSenderReceiverInterface : AfPortInterface, ISenderReceiverInterface
    {
        public IAutomationList<IVariableDataPrototype> DataElements => L<IVariableDataPrototype>(() => new AfVariableDataPrototype());
        public IAutomationList<IInvalidationPolicy> InvalidationPolicys => L<IInvalidationPolicy>(() => new AfInvalidationPolicy());
        public AfBoolean IsService { get; private set; }
        public IBoolean SetNewIsService() => IsService = new AfBoolean();
    }
    public class AfInvalidationPolicy : AfElement, IInvalidationPolicy
    {
        public IVariableDataPrototype DataElementRef { get; set; }
        public HandleInvalidEnum HandleInvalid { get; set; }
    }
    public class AfArgumentDataPrototype : AfElement, IArgumentDataPrototype { public IAutosarDataType TypeTref { get; set; } }

    public class AfApplicationDataType : AfElement, IApplicationDataType { }
    public class AfImplementationDataType : AfElement, IImplementationDataType
    {
        public string Category { get; set; }
        public string TypeEmitter { get; set; }
        public ISwBaseType BaseType { get; set; }
        public ICompuMethod CompuMethod { get; set; }
    }
    public class AfSwBaseType : AfElement, ISwBaseType { }
    public class AfCompuMethod : AfElement, ICompuMethod { }
    public class AfVariableDataPrototype : AfElement, IVariableDataPrototype
    {
        public IAutosarDataType TypeTref { get; set; }
        public SwImplPolicyEnum SwImplPolicy { get; set; }
        public IValueSpecification InitValue { get; set; }
        public AfSwDataDefProps SwDataDefProps { get; set; }
        public INumericalValueSpecification SetNewInitValueNumericalValueSpecification() { var value = new AfNumericalValueSpecification(); InitValue = value; return value; }
        public ISwDataDefProps GetOrCreateSwDataDefProps() => SwDataDefProps ??= new AfSwDataDefProps();
    }
    public class AfSwDataDefProps : ISwDataDefProps { public SwCalibrationAccessEnum SwCalibrationAccess { get; set; } }
    public class AfNumericalValueSpecification : INumericalValueSpecification
    {
        public AfNumericalValueVariationPoint Value { get; private set; }
        public INumericalValueVariationPoint SetNewValue() => Value = new AfNumericalValueVariationPoint();
    }
    public class AfNumericalValueVariationPoint : INumericalValueVariationPoint { public double? Value { get; private set; } public void SetValue(double value) => Value = value; }
    public class AfDataTypeMappingSet : AfElement, IDataTypeMappingSet { public IAutomationList<IDataTypeMap> DataTypeMaps => L<IDataTypeMap>(() => new AfDataTypeMap()); }
    public class AfDataTypeMap : AfElement, IDataTypeMap
    {
        public IApplicationDataType ApplicationDataTypeRef { get; set; }
        public IImplementationDataType ImplementationDataTypeRef { get; set; }
    }

    public class AfSwcInternalBehavior : AfElement, ISwcInternalBehavior
    {
        public bool SupportsMultipleInstantiation { get; set; }
        public IAutomationList<IRunnableEntity> Runnables => L<IRunnableEntity>(() => new AfRunnableEntity());
        public IList<IDataTypeMappingSet> DataTypeMappingRefs { get; } = new List<IDataTypeMappingSet>();
    }
    public class AfRunnableEntity : AfElement, IRunnableEntity
    {
        public string Symbol { get; set; }
        public double MinimumStartInterval { get; set; }
        public bool CanBeInvokedConcurrently { get; set; }
        public IAutomationList<IVariableAccess> DataReceivePointByArguments => L<IVariableAccess>(() => new AfVariableAccess());
        public IAutomationList<IVariableAccess> DataSendPoints => L<IVariableAccess>(() => new AfVariableAccess());
    }
    public class AfVariableAccess : AfElement, IVariableAccess
    {
        public IAutosarVariableRef AccessedVariable { get; set; }
        public IAutosarVariableRef SetNewAccessedVariable() => AccessedVariable = new AfAutosarVariableRef();
    }
    public class AfAutosarVariableRef : IAutosarVariableRef
    {
        public IVariableInAtomicSWCTypeInstanceRef AutosarVariableIref { get; set; }
        public IVariableDataPrototype LocalVariableRef { get; set; }
        public IVariableInAtomicSWCTypeInstanceRef SetNewAutosarVariableIref() => AutosarVariableIref = new AfVariableInAtomicSWCTypeInstanceRef();
    }
    public class AfVariableInAtomicSWCTypeInstanceRef : IVariableInAtomicSWCTypeInstanceRef
    {
        public IPortPrototype PortPrototypeRef { get; set; }
        public IDataPrototype TargetDataPrototypeRef { get; set; }
    }

    public abstract class AfImplementation : AfElement, IImplementation
    {
        public ProgramminglanguageEnum ProgrammingLanguage { get; set; }
        public ISwcBswMapping SwcBswMappingRef { get; set; }
    }
    public class AfSwcImplementation : AfImplementation, ISwcImplementation { public ISwcInternalBehavior BehaviorRef { get; set; } }
    public class AfBswImplementation : AfImplementation, IBswImplementation { public IBswInternalBehavior BehaviorRef { get; set; } }
    public class AfSwcBswMapping : AfElement, ISwcBswMapping
    {
        public IBswInternalBehavior BswBehaviorRef { get; set; }
        public ISwcInternalBehavior SwcBehaviorRef { get; set; }
    }
    public class AfBswModuleDescription : AfElement, IBswModuleDescription { public IAutomationList<IBswInternalBehavior> InternalBehaviors => L<IBswInternalBehavior>(() => new AfBswInternalBehavior()); }
    public class AfBswInternalBehavior : AfElement, IBswInternalBehavior { }
}
