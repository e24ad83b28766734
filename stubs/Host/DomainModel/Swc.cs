// Stand-in for the host tool's domain model (not part of the plug-in): software component template (types, prototypes, behaviour, data, interfaces).
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Constants;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ServiceNeeds;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.SwcBswMapping;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.NvBlockComponent;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components
{
    public interface ISwComponentType : IPackageableElement { ListDescriptor<IPortPrototype> Ports { get; } }
    public interface IAtomicSwComponentType : ISwComponentType { ListDescriptor<ISwcInternalBehavior> InternalBehaviors { get; } }
    public interface IApplicationSwComponentType : IAtomicSwComponentType { }
    public interface INvBlockSwComponentType : IAtomicSwComponentType { ListDescriptor<INvBlockDescriptor> NvBlockDescriptors { get; } }
    public interface IPortPrototype : IIdentifiable { }

    public class SwComponentType : Identifiable, ISwComponentType
    {
        public SwComponentType(string name = null) : base(name) { }
        public ListDescriptor<IPortPrototype> Ports => L<IPortPrototype>(() => new PortPrototype());
    }
    public class AtomicSwComponentType : SwComponentType, IApplicationSwComponentType
    {
        public AtomicSwComponentType(string name = null) : base(name) { }
        public ListDescriptor<ISwcInternalBehavior> InternalBehaviors => L<ISwcInternalBehavior>(() => new SwcInternalBehavior.SwcInternalBehavior());
    }
    public class ApplicationSwComponentType : AtomicSwComponentType { public ApplicationSwComponentType(string name = null) : base(name) { } }
    public class NvBlockSwComponentType : AtomicSwComponentType, INvBlockSwComponentType
    {
        public NvBlockSwComponentType(string name = null) : base(name) { }
        public ListDescriptor<INvBlockDescriptor> NvBlockDescriptors => L<INvBlockDescriptor>(() => new NvBlockDescriptor());
    }
    public class PortPrototype : Identifiable, IPortPrototype { public PortPrototype(string name = null) : base(name) { } }
    public interface IRPortPrototype : IPortPrototype { ValueDescriptor<IPortInterface> RequiredInterfaceTref { get; } ListDescriptor<Communication.IRPortComSpec> RequiredComSpecs { get; } }
    public interface IPPortPrototype : IPortPrototype { ValueDescriptor<IPortInterface> ProvidedInterfaceTref { get; } ListDescriptor<Communication.IPPortComSpec> ProvidedComSpecs { get; } }
    public class RPortPrototype : PortPrototype, IRPortPrototype
    {
        public RPortPrototype(string name = null) : base(name) { }
        public ValueDescriptor<IPortInterface> RequiredInterfaceTref => V<IPortInterface>();
        public ListDescriptor<Communication.IRPortComSpec> RequiredComSpecs => L<Communication.IRPortComSpec>(() => new Communication.NonqueuedReceiverComSpec());
    }
    public class PPortPrototype : PortPrototype, IPPortPrototype
    {
        public PPortPrototype(string name = null) : base(name) { }
        public ValueDescriptor<IPortInterface> ProvidedInterfaceTref => V<IPortInterface>();
        public ListDescriptor<Communication.IPPortComSpec> ProvidedComSpecs => L<Communication.IPPortComSpec>(() => new Communication.NonqueuedSenderComSpec());
    }
    public class PRPortPrototype : RPortPrototype, IPPortPrototype
    {
        public PRPortPrototype(string name = null) : base(name) { }
        public ValueDescriptor<IPortInterface> ProvidedInterfaceTref => RequiredInterfaceTref;
        public ListDescriptor<Communication.IPPortComSpec> ProvidedComSpecs => L<Communication.IPPortComSpec>(() => new Communication.NonqueuedSenderComSpec());
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.NvBlockComponent
{
    public interface INvBlockDescriptor : IIdentifiable { }
    public class NvBlockDescriptor : Identifiable, INvBlockDescriptor { public NvBlockDescriptor(string name = null) : base(name) { } }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition
{
    public interface ISwComponentPrototype : IIdentifiable { ValueDescriptor<ISwComponentType> TypeTref { get; } }
    public interface ICompositionSwComponentType : ISwComponentType { ListDescriptor<ISwComponentPrototype> Components { get; } ListDescriptor<DelegationSwConnector> Connectors { get; } }
    // Connects the outer port of a composition with a port of one of its components.
    public class DelegationSwConnector : Identifiable
    {
        public DelegationSwConnector(string name = null, IPortPrototype outerPort = null, ISwComponentPrototype innerComponent = null, IPortPrototype innerPort = null) : base(name) { OuterPortRef.Value = outerPort; InnerComponentRef.Value = innerComponent; InnerPortRef.Value = innerPort; }
        public ValueDescriptor<IPortPrototype> OuterPortRef => V<IPortPrototype>();
        public ValueDescriptor<ISwComponentPrototype> InnerComponentRef => V<ISwComponentPrototype>();
        public ValueDescriptor<IPortPrototype> InnerPortRef => V<IPortPrototype>();
    }
    public class SwComponentPrototype : Identifiable, ISwComponentPrototype
    {
        public SwComponentPrototype(string name = null, ISwComponentType type = null) : base(name) => TypeTref.Value = type;
        public ValueDescriptor<ISwComponentType> TypeTref => V<ISwComponentType>();
    }
    public class CompositionSwComponentType : SwComponentType, ICompositionSwComponentType
    {
        public CompositionSwComponentType(string name = null) : base(name) { }
        public ListDescriptor<ISwComponentPrototype> Components => L<ISwComponentPrototype>(() => new SwComponentPrototype());
        public ListDescriptor<DelegationSwConnector> Connectors => L<DelegationSwConnector>(() => new DelegationSwConnector());
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype
{
    public interface IAutosarDataType : IPackageableElement { }
    public interface IApplicationArrayElement : IIdentifiable { }
    public interface IAutosarDataPrototype : IIdentifiable { ValueDescriptor<IAutosarDataType> TypeTref { get; } }
    public interface IApplicationDataType : IAutosarDataType { }
    public class ApplicationDataType : Identifiable, IApplicationDataType { public ApplicationDataType(string name = null) : base(name) { } }
    public interface IVariableDataPrototype : IAutosarDataPrototype
    {
        AggregationDescriptor<IValueSpecification> InitValue { get; }
        ValueDescriptor<DataDictionary.SwCalibrationAccessEnum> SwCalibrationAccess { get; }
        ValueDescriptor<DataDictionary.SwImplPolicyEnum> SwImplPolicy { get; }
    }
    public interface IParameterDataPrototype : IAutosarDataPrototype { }
    public class VariableDataPrototype : Identifiable, IVariableDataPrototype
    {
        public VariableDataPrototype(string name = null, IAutosarDataType type = null) : base(name) => TypeTref.Value = type;
        public ValueDescriptor<IAutosarDataType> TypeTref => V<IAutosarDataType>();
        public AggregationDescriptor<IValueSpecification> InitValue => A<IValueSpecification>(() => new NumericalValueSpecification());
        public ValueDescriptor<DataDictionary.SwCalibrationAccessEnum> SwCalibrationAccess => V<DataDictionary.SwCalibrationAccessEnum>();
        public ValueDescriptor<DataDictionary.SwImplPolicyEnum> SwImplPolicy => V<DataDictionary.SwImplPolicyEnum>();
    }
    public class ParameterDataPrototype : Identifiable, IParameterDataPrototype
    {
        public ParameterDataPrototype(string name = null) : base(name) { }
        public ValueDescriptor<IAutosarDataType> TypeTref => V<IAutosarDataType>();
    }
    public interface IAutosarVariableRef : IBaseElement
    {
        ValueDescriptor<IVariableDataPrototype> LocalVariableRef { get; }
        ValueDescriptor<IVariableInstanceRef> AutosarVariableIref { get; }
        IIdentifiable GetVariable();
    }
    public interface IVariableInstanceRef : IBaseElement
    {
        ValueDescriptor<IPortPrototype> PortPrototypeRef { get; }
        ValueDescriptor<IVariableDataPrototype> TargetDataPrototypeRef { get; }
    }
    public class AutosarVariableRef : BaseElement, IAutosarVariableRef
    {
        public ValueDescriptor<IVariableDataPrototype> LocalVariableRef => V<IVariableDataPrototype>();
        public ValueDescriptor<IVariableInstanceRef> AutosarVariableIref => V<IVariableInstanceRef>();
        public IIdentifiable GetVariable() => (IIdentifiable)LocalVariableRef.Value ?? AutosarVariableIref.Value?.TargetDataPrototypeRef.Value;
    }
    public class VariableInstanceRef : BaseElement, IVariableInstanceRef
    {
        public ValueDescriptor<IPortPrototype> PortPrototypeRef => V<IPortPrototype>();
        public ValueDescriptor<IVariableDataPrototype> TargetDataPrototypeRef => V<IVariableDataPrototype>();
    }
    public interface IDataTypeMap : IBaseElement { ValueDescriptor<IApplicationDataType> ApplicationDataTypeRef { get; } ValueDescriptor<CommonStructure.ImplementationDataTypes.IImplementationDataType> ImplementationDataTypeRef { get; } }
    public interface IDataTypeMappingSet : IPackageableElement { ListDescriptor<IDataTypeMap> DataTypeMaps { get; } }
    public class DataTypeMap : BaseElement, IDataTypeMap
    {
        public ValueDescriptor<IApplicationDataType> ApplicationDataTypeRef => V<IApplicationDataType>();
        public ValueDescriptor<CommonStructure.ImplementationDataTypes.IImplementationDataType> ImplementationDataTypeRef => V<CommonStructure.ImplementationDataTypes.IImplementationDataType>();
    }
    public class DataTypeMappingSet : Identifiable, IDataTypeMappingSet
    {
        public DataTypeMappingSet(string name = null) : base(name) { }
        public ListDescriptor<IDataTypeMap> DataTypeMaps => L<IDataTypeMap>(() => new DataTypeMap());
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface
{
    public enum HandleInvalidEnum { None, Replace, KeepLast }
    public interface IPortInterface : IPackageableElement { }
    public interface IInvalidationPolicy : IBaseElement { ValueDescriptor<IVariableDataPrototype> DataElementRef { get; } ValueDescriptor<HandleInvalidEnum> HandleInvalid { get; } }
    public interface ISenderReceiverInterface : IPortInterface
    {
        ListDescriptor<IVariableDataPrototype> DataElements { get; }
        ListDescriptor<IInvalidationPolicy> InvalidationPolicys { get; }
        ValueDescriptor<bool?> IsService { get; }
        HandleInvalidEnum GetInvalidationPolicy(IVariableDataPrototype dataElement);
    }
    public interface IClientServerOperation : IIdentifiable { }
    public class InvalidationPolicy : BaseElement, IInvalidationPolicy
    {
        public ValueDescriptor<IVariableDataPrototype> DataElementRef => V<IVariableDataPrototype>();
        public ValueDescriptor<HandleInvalidEnum> HandleInvalid => V<HandleInvalidEnum>();
    }
    public class SenderReceiverInterface : Identifiable, ISenderReceiverInterface
    {
        public SenderReceiverInterface(string name = null) : base(name) { }
        public ListDescriptor<IVariableDataPrototype> DataElements => L<IVariableDataPrototype>(() => new VariableDataPrototype());
        public ListDescriptor<IInvalidationPolicy> InvalidationPolicys => L<IInvalidationPolicy>(() => new InvalidationPolicy());
        public ValueDescriptor<bool?> IsService => V<bool?>();
        public HandleInvalidEnum GetInvalidationPolicy(IVariableDataPrototype dataElement) =>
            InvalidationPolicys.FirstOrDefault(p => p.DataElementRef.Value == dataElement)?.HandleInvalid.Value ?? HandleInvalidEnum.None;
    }
    public class ClientServerOperation : Identifiable, IClientServerOperation
    {
        public ClientServerOperation(string name = null) : base(name) { }
        public ListDescriptor<ArgumentDataPrototype> Arguments => L<ArgumentDataPrototype>(() => new ArgumentDataPrototype());
    }
    public class ArgumentDataPrototype : Identifiable, IAutosarDataPrototype
    {
        public ArgumentDataPrototype(string name = null, IAutosarDataType type = null) : base(name) => TypeTref.Value = type;
        public ValueDescriptor<IAutosarDataType> TypeTref => V<IAutosarDataType>();
    }
    public class ClientServerInterface : Identifiable, IPortInterface
    {
        public ClientServerInterface(string name = null) : base(name) { }
        public ListDescriptor<ClientServerOperation> Operations => L<ClientServerOperation>(() => new ClientServerOperation());
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Communication
{
    public interface IRPortComSpec : IBaseElement { }
    public interface INonqueuedReceiverComSpec : IRPortComSpec
    {
        ValueDescriptor<IVariableDataPrototype> DataElementRef { get; }
        AggregationDescriptor<IValueSpecification> InitValue { get; }
        ValueDescriptor<double?> AliveTimeout { get; }
        ValueDescriptor<bool?> HandleNeverReceived { get; }
    }
    public interface IPPortComSpec : IBaseElement { }
    public interface ITransmissionAcknowledgementRequest : IBaseElement { ValueDescriptor<double?> Timeout { get; } }
    public interface INonqueuedSenderComSpec : IPPortComSpec { ValueDescriptor<IVariableDataPrototype> DataElementRef { get; } AggregationDescriptor<ITransmissionAcknowledgementRequest> TransmissionAcknowledge { get; } }
    public class TransmissionAcknowledgementRequest : BaseElement, ITransmissionAcknowledgementRequest { public ValueDescriptor<double?> Timeout => V<double?>(); }
    public class NonqueuedSenderComSpec : BaseElement, INonqueuedSenderComSpec
    {
        public ValueDescriptor<IVariableDataPrototype> DataElementRef => V<IVariableDataPrototype>();
        public AggregationDescriptor<ITransmissionAcknowledgementRequest> TransmissionAcknowledge => A<ITransmissionAcknowledgementRequest>(() => new TransmissionAcknowledgementRequest());
    }
    public class NonqueuedReceiverComSpec : BaseElement, INonqueuedReceiverComSpec
    {
        public ValueDescriptor<IVariableDataPrototype> DataElementRef => V<IVariableDataPrototype>();
        public AggregationDescriptor<IValueSpecification> InitValue => A<IValueSpecification>();
        public ValueDescriptor<double?> AliveTimeout => V<double?>();
        public ValueDescriptor<bool?> HandleNeverReceived => V<bool?>();
    }
    public interface INvRequireComSpec : IRPortComSpec { AggregationDescriptor<IValueSpecification> InitValue { get; } }
    public interface IParameterRequireComSpec : IRPortComSpec { AggregationDescriptor<IValueSpecification> InitValue { get; } }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior
{
    public enum NvRamUseCaseEnum { None, Calibration, Measurement }
    public interface ISwcInternalBehavior : IIdentifiable
    {
        ListDescriptor<IRunnableEntity> Runnables { get; }
        ListDescriptor<IRTEEvent> Events { get; }
        ListDescriptor<IExclusiveArea> ExclusiveAreas { get; }
        ListDescriptor<IVariableDataPrototype> ImplicitInterRunnableVariables { get; }
        ListDescriptor<IVariableDataPrototype> ExplicitInterRunnableVariables { get; }
        ListDescriptor<IParameterDataPrototype> SharedParameters { get; }
        ListDescriptor<IVariableDataPrototype> StaticMemorys { get; }
        ListDescriptor<ISwcServiceDependency> ServiceDependencys { get; }
        IEnumerable<ISwcBswMapping> SwcBswMappings { get; }
        ValueDescriptor<bool> SupportsMultipleInstantiation { get; }
        List<IDataTypeMappingSet> DataTypeMappingRefs { get; }
    }
    public interface IRunnableEntity : IIdentifiable
    {
        ListDescriptor<IWaitPoint> WaitPoints { get; }
        ValueDescriptor<string> Symbol { get; }
        ValueDescriptor<double> MinimumStartInterval { get; }
        ValueDescriptor<bool> CanBeInvokedConcurrently { get; }
        ListDescriptor<IVariableAccess> DataReadAccesss { get; }
        ListDescriptor<IVariableAccess> DataReceivePointByArguments { get; }
        ListDescriptor<IVariableAccess> DataSendPoints { get; }
    }
    public interface IRTEEvent : IIdentifiable { ValueDescriptor<IRunnableEntity> StartOnEventRef { get; } }
    public interface ITimingEvent : IRTEEvent { }
    public interface IWaitPoint : IIdentifiable { ValueDescriptor<IRTEEvent> TriggerRef { get; } }
    public interface ISwcServiceDependency : IIdentifiable
    {
        AggregationDescriptor<IServiceNeeds> ServiceNeeds { get; }
        ListDescriptor<IRoleBasedDataAssignment> AssignedDatas { get; }
        NvRamUseCaseEnum GetNvRamUseCase();
    }
    public interface IServerCallPoint : IIdentifiable { AggregationDescriptor<IROperationInAtomicSwcInstanceRef> OperationIref { get; } }
    public interface IROperationInAtomicSwcInstanceRef : IBaseElement
    {
        ValueDescriptor<IPortPrototype> ContextRPortRef { get; }
        ValueDescriptor<IClientServerOperation> TargetRequiredOperationRef { get; }
    }
    public interface IAsynchronousServerCallResultPoint : IIdentifiable { ValueDescriptor<IServerCallPoint> AsynchronousServerCallPointRef { get; } }
    public interface IVariableAccess : IIdentifiable { AggregationDescriptor<IAutosarVariableRef> AccessedVariable { get; } }

    public class SwcInternalBehavior : Identifiable, ISwcInternalBehavior
    {
        public SwcInternalBehavior(string name = null) : base(name) { }
        public ListDescriptor<IRunnableEntity> Runnables => L<IRunnableEntity>(() => new RunnableEntity());
        public ListDescriptor<IRTEEvent> Events => L<IRTEEvent>(() => new TimingEvent());
        public ListDescriptor<IExclusiveArea> ExclusiveAreas => L<IExclusiveArea>(() => new ExclusiveArea());
        public ListDescriptor<IVariableDataPrototype> ImplicitInterRunnableVariables => L<IVariableDataPrototype>(() => new VariableDataPrototype());
        public ListDescriptor<IVariableDataPrototype> ExplicitInterRunnableVariables => L<IVariableDataPrototype>(() => new VariableDataPrototype());
        public ListDescriptor<IParameterDataPrototype> SharedParameters => L<IParameterDataPrototype>(() => new ParameterDataPrototype());
        public ListDescriptor<IVariableDataPrototype> StaticMemorys => L<IVariableDataPrototype>(() => new VariableDataPrototype());
        public ListDescriptor<ISwcServiceDependency> ServiceDependencys => L<ISwcServiceDependency>(() => new SwcServiceDependency());
        public IEnumerable<ISwcBswMapping> SwcBswMappings =>
            FindInModel<ISwcBswMapping>(this).Where(m => m.SwcBehaviorRef.Value == this).ToList();
        public ValueDescriptor<bool> SupportsMultipleInstantiation => V<bool>();
        public List<IDataTypeMappingSet> DataTypeMappingRefs { get; } = new List<IDataTypeMappingSet>();
    }
    public class RunnableEntity : Identifiable, IRunnableEntity
    {
        public RunnableEntity(string name = null) : base(name) { }
        public ListDescriptor<IWaitPoint> WaitPoints => L<IWaitPoint>(() => new WaitPoint());
        public ValueDescriptor<string> Symbol => V<string>();
        public ValueDescriptor<double> MinimumStartInterval => V<double>();
        public ValueDescriptor<bool> CanBeInvokedConcurrently => V<bool>();
        public ListDescriptor<IVariableAccess> DataReadAccesss => L<IVariableAccess>(() => new VariableAccess());
        public ListDescriptor<IVariableAccess> DataReceivePointByArguments => L<IVariableAccess>(() => new VariableAccess());
        public ListDescriptor<IVariableAccess> DataSendPoints => L<IVariableAccess>(() => new VariableAccess());
        public ListDescriptor<IVariableAccess> DataWriteAccesss => L<IVariableAccess>(() => new VariableAccess());
        public ListDescriptor<IVariableAccess> WrittenLocalVariables => L<IVariableAccess>(() => new VariableAccess());
        public ListDescriptor<IServerCallPoint> ServerCallPoints => L<IServerCallPoint>(() => new ServerCallPoint());
    }
    public class ServerCallPoint : Identifiable, IServerCallPoint
    {
        public ServerCallPoint(string name = null) : base(name) { }
        public AggregationDescriptor<IROperationInAtomicSwcInstanceRef> OperationIref => A<IROperationInAtomicSwcInstanceRef>(() => new ROperationInAtomicSwcInstanceRef());
    }
    public class ROperationInAtomicSwcInstanceRef : BaseElement, IROperationInAtomicSwcInstanceRef
    {
        public ValueDescriptor<IPortPrototype> ContextRPortRef => V<IPortPrototype>();
        public ValueDescriptor<IClientServerOperation> TargetRequiredOperationRef => V<IClientServerOperation>();
    }
    public class VariableAccess : Identifiable, IVariableAccess
    {
        public VariableAccess(string name = null) : base(name) { }
        public AggregationDescriptor<IAutosarVariableRef> AccessedVariable => A<IAutosarVariableRef>(() => new AutosarVariableRef());
    }
    public class TimingEvent : Identifiable, ITimingEvent
    {
        public TimingEvent(string name = null, IRunnableEntity runnable = null, double period = 0) : base(name) { StartOnEventRef.Value = runnable; Period.Value = period; }
        public ValueDescriptor<IRunnableEntity> StartOnEventRef => V<IRunnableEntity>();
        public ValueDescriptor<double> Period => V<double>();
    }
    public class WaitPoint : Identifiable, IWaitPoint
    {
        public WaitPoint(string name = null, IRTEEvent trigger = null) : base(name) => TriggerRef.Value = trigger;
        public ValueDescriptor<IRTEEvent> TriggerRef => V<IRTEEvent>();
    }
    public class SwcServiceDependency : Identifiable, ISwcServiceDependency
    {
        public SwcServiceDependency(string name = null) : base(name) { }
        public AggregationDescriptor<IServiceNeeds> ServiceNeeds => A<IServiceNeeds>(() => new NvBlockNeeds());
        public ListDescriptor<IRoleBasedDataAssignment> AssignedDatas => L<IRoleBasedDataAssignment>(() => new RoleBasedDataAssignment());
        // Of an NvBlock need, by its "ramBlock": a parameter is calibration data, a static memory of the behavior a measurement variable.
        public NvRamUseCaseEnum GetNvRamUseCase()
        {
            var ramBlock = ServiceNeeds.Value is INvBlockNeeds ? AssignedDatas.FirstOrDefault(a => a.Role.Value == "ramBlock") : null;
            if (ramBlock?.UsedParameterElement.Value?.LocalParameterRef.Value != null) return NvRamUseCaseEnum.Calibration;
            var variable = ramBlock?.UsedDataElement.Value?.LocalVariableRef.Value;
            return variable != null && (Owner as ISwcInternalBehavior)?.StaticMemorys.Contains(variable) == true ? NvRamUseCaseEnum.Measurement : NvRamUseCaseEnum.None;
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes
{
    public interface IAutosarParameterRef : IBaseElement { ValueDescriptor<IParameterDataPrototype> LocalParameterRef { get; } }
    public class AutosarParameterRef : BaseElement, IAutosarParameterRef { public ValueDescriptor<IParameterDataPrototype> LocalParameterRef => V<IParameterDataPrototype>(); }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation
{
    public interface ISwcImplementation : IImplementation { ValueDescriptor<ISwcInternalBehavior> BehaviorRef { get; } }
    public class SwcImplementation : Implementation, ISwcImplementation
    {
        public SwcImplementation(string name = null) : base(name) { }
        public ValueDescriptor<ISwcInternalBehavior> BehaviorRef => V<ISwcInternalBehavior>();
    }
}
