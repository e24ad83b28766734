// Stand-in for the host tool's domain model (not part of the plug-in): common structure (implementation, resources, service needs, mappings, MC support, flat map).
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ResourceConsumption;

    public enum ProgramminglanguageEnum { C }
    public interface ICode : IIdentifiable { ListDescriptor<IAutosarEngineeringObject> ArtifactDescriptors { get; } }
    public interface IImplementation : IPackageableElement
    {
        ListDescriptor<ICode> CodeDescriptors { get; }
        ValueDescriptor<ProgramminglanguageEnum> ProgrammingLanguage { get; }
        ValueDescriptor<string> UsedCodeGenerator { get; }
        AggregationDescriptor<IResourceConsumption> ResourceConsumption { get; }
        ValueDescriptor<SwcBswMapping.ISwcBswMapping> SwcBswMappingRef { get; }
    }
    public class Code : Identifiable, ICode
    {
        public Code(string name = null) : base(name) { }
        public ListDescriptor<IAutosarEngineeringObject> ArtifactDescriptors => L<IAutosarEngineeringObject>(() => new AutosarEngineeringObject());
    }
    public class Implementation : Identifiable, IImplementation
    {
        public Implementation(string name = null) : base(name) { }
        public ListDescriptor<ICode> CodeDescriptors => L<ICode>(() => new Code());
        public ValueDescriptor<ProgramminglanguageEnum> ProgrammingLanguage => V<ProgramminglanguageEnum>();
        public ValueDescriptor<string> UsedCodeGenerator => V<string>();
        public AggregationDescriptor<IResourceConsumption> ResourceConsumption => A<IResourceConsumption>(() => new CommonStructure.ResourceConsumption.ResourceConsumption());
        public ValueDescriptor<SwcBswMapping.ISwcBswMapping> SwcBswMappingRef => V<SwcBswMapping.ISwcBswMapping>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ResourceConsumption
{
    public interface IResourceConsumption : IIdentifiable { ListDescriptor<IMemorySection> MemorySections { get; } }
    public interface IMemorySection : IIdentifiable
    {
        ValueDescriptor<uint> Alignment { get; }
        ValueDescriptor<ISwAddrMethod> SwAddrmethodRef { get; }
        ValueDescriptor<string> Symbol { get; }
    }
    public class ResourceConsumption : Identifiable, IResourceConsumption
    {
        public ResourceConsumption(string name = null) : base(name) { }
        public ListDescriptor<IMemorySection> MemorySections => L<IMemorySection>(() => new MemorySection());
    }
    public class MemorySection : Identifiable, IMemorySection
    {
        public MemorySection(string name = null) : base(name) { }
        public ValueDescriptor<uint> Alignment => V<uint>();
        public ValueDescriptor<ISwAddrMethod> SwAddrmethodRef => V<ISwAddrMethod>();
        public ValueDescriptor<string> Symbol => V<string>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior
{
    public interface IExclusiveArea : IIdentifiable { }
    public class ExclusiveArea : Identifiable, IExclusiveArea { public ExclusiveArea(string name = null) : base(name) { } }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration
{
    public interface IModeDeclarationGroupPrototype : IIdentifiable { }
    public class ModeDeclarationGroupPrototype : Identifiable, IModeDeclarationGroupPrototype { public ModeDeclarationGroupPrototype(string name = null) : base(name) { } }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.TriggerDeclaration
{
    public interface ITrigger : IIdentifiable { }
    public class Trigger : Identifiable, ITrigger { public Trigger(string name = null) : base(name) { } }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Constants
{
    public interface IValueSpecification : IBaseElement { }
    public class NumericalValueSpecification : BaseElement, IValueSpecification
    {
        public ValueDescriptor<GenericStructure.VariantHandling.NumericalValueVariationPoint> Value => V<GenericStructure.VariantHandling.NumericalValueVariationPoint>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Collections
{
    internal static class NamespaceMarker { }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ServiceNeeds
{
    public interface IServiceNeeds : IIdentifiable { }
    public interface INvBlockNeeds : IServiceNeeds { }
    public interface IRoleBasedDataAssignment : IBaseElement
    {
        ValueDescriptor<string> Role { get; }
        AggregationDescriptor<IAutosarVariableRef> UsedDataElement { get; }
        AggregationDescriptor<IAutosarParameterRef> UsedParameterElement { get; }
    }
    public class NvBlockNeeds : Identifiable, INvBlockNeeds { public NvBlockNeeds(string name = null) : base(name) { } }
    public class RoleBasedDataAssignment : BaseElement, IRoleBasedDataAssignment
    {
        public ValueDescriptor<string> Role => V<string>();
        public AggregationDescriptor<IAutosarVariableRef> UsedDataElement => A<IAutosarVariableRef>(() => new AutosarVariableRef());
        public AggregationDescriptor<IAutosarParameterRef> UsedParameterElement => A<IAutosarParameterRef>(() => new AutosarParameterRef());
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.SwcBswMapping
{
    public interface ISwcBswMapping : IPackageableElement
    {
        ValueDescriptor<ISwcInternalBehavior> SwcBehaviorRef { get; }
        ValueDescriptor<BswModuleTemplate.BswBehavior.IBswInternalBehavior> BswBehaviorRef { get; }
    }
    public class SwcBswMapping : Identifiable, ISwcBswMapping
    {
        public SwcBswMapping(string name = null) : base(name) { }
        public ValueDescriptor<ISwcInternalBehavior> SwcBehaviorRef => V<ISwcInternalBehavior>();
        public ValueDescriptor<BswModuleTemplate.BswBehavior.IBswInternalBehavior> BswBehaviorRef => V<BswModuleTemplate.BswBehavior.IBswInternalBehavior>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes
{
    public interface IImplementationDataTypeElement : IIdentifiable { ListDescriptor<IImplementationDataTypeElement> SubElements { get; } }
    public interface IImplementationDataType : IAutosarDataType, IImplementationDataTypeElement { ValueDescriptor<AsamHdo.BaseTypes.ISwBaseType> BaseTypeRef { get; } ValueDescriptor<string> TypeEmitter { get; } }
    public class ImplementationDataType : Identifiable, IImplementationDataType
    {
        public ImplementationDataType(string name = null, string category = null) : base(name) => Category.Value = category;
        public ListDescriptor<IImplementationDataTypeElement> SubElements => L<IImplementationDataTypeElement>(() => new ImplementationDataType());
        public ValueDescriptor<AsamHdo.BaseTypes.ISwBaseType> BaseTypeRef => V<AsamHdo.BaseTypes.ISwBaseType>();
        public ValueDescriptor<string> TypeEmitter => V<string>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap
{
    public interface IFlatInstanceDescriptor : IIdentifiable
    {
        AggregationDescriptor<IAnyInstanceRef> UpstreamReferenceIref { get; }
        AggregationDescriptor<IAnyInstanceRef> EcuExtractReferenceIref { get; }
        IEnumerable<IBaseElement> ReferringEntities { get; }
    }
    public interface IAnyInstanceRef : IBaseElement
    {
        List<IReferrable> ContextElementRef { get; }
        ValueDescriptor<IIdentifiable> TargetRef { get; }
    }
    public interface IAliasNameAssignment : IBaseElement { ValueDescriptor<string> ShortLabel { get; } }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport
{
    public interface IMcSupportData : IBaseElement
    {
        ListDescriptor<IMcDataInstance> McParameterInstances { get; }
        ListDescriptor<IMcDataInstance> McVariableInstances { get; }
    }
    public interface IMcDataInstance : IReferrable
    {
        ListDescriptor<IMcDataInstance> SubElements { get; }
        ValueDescriptor<FlatMap.IFlatInstanceDescriptor> FlatMapEntryRef { get; }
        ValueDescriptor<ISwDataDefProps> ResultingProperties { get; }
        ValueDescriptor<string> Symbol { get; }
        ValueDescriptor<string> SymbolNamePattern { get; }
        ValueDescriptor<uint> ArraySize { get; }
        ValueDescriptor<string> Category { get; }
        ValueDescriptor<string> DisplayIdentifier { get; }
        void SetResultingPropertiesCopy(object properties);
    }
    public class McSupportData : BaseElement, IMcSupportData
    {
        public ListDescriptor<IMcDataInstance> McParameterInstances => L<IMcDataInstance>(() => new McDataInstance());
        public ListDescriptor<IMcDataInstance> McVariableInstances => L<IMcDataInstance>(() => new McDataInstance());
    }
    public class McDataInstance : Identifiable, IMcDataInstance
    {
        public McDataInstance(string name = null) : base(name) { }
        public ListDescriptor<IMcDataInstance> SubElements => L<IMcDataInstance>(() => new McDataInstance());
        public ValueDescriptor<FlatMap.IFlatInstanceDescriptor> FlatMapEntryRef => V<FlatMap.IFlatInstanceDescriptor>();
        public ValueDescriptor<ISwDataDefProps> ResultingProperties => V<ISwDataDefProps>();
        public ValueDescriptor<string> Symbol => V<string>();
        public ValueDescriptor<string> SymbolNamePattern => V<string>();
        public ValueDescriptor<uint> ArraySize => V<uint>();
        public ValueDescriptor<string> DisplayIdentifier => V<string>();
        // Nothing reads the copy: it is not kept.
        public void SetResultingPropertiesCopy(object properties) { }
    }
}
