// Stand-in for the host tool's domain model (not part of the plug-in): BSW module template and system template.
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswInterfaces;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.SwcBswMapping;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.TriggerDeclaration;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswInterfaces
{
    public interface IBswModuleClientServerEntry : IIdentifiable { }
    public class BswModuleClientServerEntry : Identifiable, IBswModuleClientServerEntry { public BswModuleClientServerEntry(string name = null) : base(name) { } }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswOverview
{
    public interface IBswModuleDescription : IPackageableElement
    {
        ListDescriptor<IBswInternalBehavior> InternalBehaviors { get; }
        ListDescriptor<IBswModuleClientServerEntry> RequiredClientServerEntrys { get; }
        ListDescriptor<IModeDeclarationGroupPrototype> RequiredModeGroups { get; }
        ListDescriptor<ITrigger> RequiredTriggers { get; }
        ListDescriptor<IVariableDataPrototype> RequiredDatas { get; }
    }
    public class BswModuleDescription : Identifiable, IBswModuleDescription
    {
        public BswModuleDescription(string name = null) : base(name) { }
        public ListDescriptor<IBswInternalBehavior> InternalBehaviors => L<IBswInternalBehavior>(() => new BswInternalBehavior());
        public ListDescriptor<IBswModuleClientServerEntry> RequiredClientServerEntrys => L<IBswModuleClientServerEntry>(() => new BswModuleClientServerEntry());
        public ListDescriptor<IModeDeclarationGroupPrototype> RequiredModeGroups => L<IModeDeclarationGroupPrototype>(() => new ModeDeclarationGroupPrototype());
        public ListDescriptor<ITrigger> RequiredTriggers => L<ITrigger>(() => new Trigger());
        public ListDescriptor<IVariableDataPrototype> RequiredDatas => L<IVariableDataPrototype>(() => new VariableDataPrototype());
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswBehavior
{
    public interface IBswModuleEntity : IIdentifiable { }
    public interface IBswEvent : IIdentifiable { ValueDescriptor<IBswModuleEntity> StartsOnEventRef { get; } }
    public interface IBswTimingEvent : IBswEvent { }
    public interface IBswInternalBehavior : IIdentifiable
    {
        ListDescriptor<IExclusiveArea> ExclusiveAreas { get; }
        ListDescriptor<IBswEvent> Events { get; }
    }
    public class BswModuleEntity : Identifiable, IBswModuleEntity { public BswModuleEntity(string name = null) : base(name) { } }
    public class BswTimingEvent : Identifiable, IBswTimingEvent
    {
        public BswTimingEvent(string name = null, IBswModuleEntity entity = null, double period = 0) : base(name) { StartsOnEventRef.Value = entity; Period.Value = period; }
        public ValueDescriptor<IBswModuleEntity> StartsOnEventRef => V<IBswModuleEntity>();
        public ValueDescriptor<double> Period => V<double>();
    }
    public class BswInternalBehavior : Identifiable, IBswInternalBehavior
    {
        public BswInternalBehavior(string name = null) : base(name) { }
        public ListDescriptor<IExclusiveArea> ExclusiveAreas => L<IExclusiveArea>(() => new ExclusiveArea());
        public ListDescriptor<IBswModuleEntity> Entitys => L<IBswModuleEntity>(() => new BswModuleEntity());
        public ListDescriptor<IBswEvent> Events => L<IBswEvent>(() => new BswTimingEvent());
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation
{
    public interface IBswImplementation : IImplementation
    {
        ValueDescriptor<IBswInternalBehavior> BehaviorRef { get; }
        ValueDescriptor<uint?> VendorId { get; }
        ValueDescriptor<string> VendorApiInfix { get; }
        AggregationDescriptor<IMcSupportData> McSupport { get; }
    }
    public class BswImplementation : Implementation, IBswImplementation
    {
        public BswImplementation(string name = null) : base(name) { }
        public ValueDescriptor<IBswInternalBehavior> BehaviorRef => V<IBswInternalBehavior>();
        public ValueDescriptor<uint?> VendorId => V<uint?>();
        public ValueDescriptor<string> VendorApiInfix => V<string>();
        public AggregationDescriptor<IMcSupportData> McSupport => A<IMcSupportData>(() => new McSupportData());
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate
{
    public interface IRootSwCompositionPrototype : IIdentifiable { ValueDescriptor<ICompositionSwComponentType> SoftwareCompositionTref { get; } }
    public interface ISystem : IPackageableElement { ListDescriptor<IRootSwCompositionPrototype> RootSoftwareCompositions { get; } ListDescriptor<SenderReceiverToSignalMapping> DataMappings { get; } }
    // Maps a data element of a port, reached through the component prototypes below the root composition, to a (system) signal.
    public class SenderReceiverToSignalMapping : EntityFoundation.Core.BaseElement
    {
        public System.Collections.Generic.List<ISwComponentPrototype> ContextComponentRefs { get; } = new System.Collections.Generic.List<ISwComponentPrototype>();
        public ValueDescriptor<SWComponentTemplate.Components.IPortPrototype> ContextPortRef => V<SWComponentTemplate.Components.IPortPrototype>();
        public ValueDescriptor<IVariableDataPrototype> TargetDataPrototypeRef => V<IVariableDataPrototype>();
    }
    public class RootSwCompositionPrototype : Identifiable, IRootSwCompositionPrototype
    {
        public RootSwCompositionPrototype(string name = null, ICompositionSwComponentType composition = null) : base(name) => SoftwareCompositionTref.Value = composition;
        public ValueDescriptor<ICompositionSwComponentType> SoftwareCompositionTref => V<ICompositionSwComponentType>();
    }
    public class ArSystem : Identifiable, ISystem
    {
        public ArSystem(string name = null) : base(name) { }
        public ListDescriptor<IRootSwCompositionPrototype> RootSoftwareCompositions => L<IRootSwCompositionPrototype>(() => new RootSwCompositionPrototype());
        public ListDescriptor<SenderReceiverToSignalMapping> DataMappings => L<SenderReceiverToSignalMapping>(() => new SenderReceiverToSignalMapping());
    }
}
