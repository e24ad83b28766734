// Stand-in for the host tool's automation facade (not part of the plug-in): facade interfaces over the AUTOSAR model.
using System.Collections.Generic;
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
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SystemTemplate;

namespace torneTec.SystemDesk.Components.AutomationFacade
{
    public interface IAutomationBase { object Parent { get; } void Delete(); }
    public interface IAutomationBaseInternal { object Entity { get; } }
    public interface IAutomationList<T> : IEnumerable<T>
    {
        T[] Elements { get; }
        int Count { get; }
        T Item(string shortName);
        T AddNew(string shortName = null);
        void Remove(T item);
        void RemoveAt(int index);
        int IndexOf(T item);
    }
    public interface IAutomationFacade { object GetAutomationEntity(object domainEntity); }
    public static class AutomationFacadeComponentAccess { public static IAutomationFacade AutomationFacade { get; } = Internal.AutomationRegistry.Instance; }
    public interface IEcuConfiguration : IAutosar { IEcucValueCollection EcucValueCollection { get; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AutosarTopLevelStructure
{
    public interface IAutosar : IAutomationBase { IAutomationList<IARPackage> ArPackages { get; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.GenericStructure.GeneralTemplateClasses
{
    public interface IReferrable : IAutomationBase { string ShortName { get; set; } string AUTOSARPathName { get; } }
    public interface IPackageableElement : IReferrable { }
    public interface IARPackage : IReferrable
    {
        IPackageableElements Elements { get; }
        IAutomationList<IARPackage> ArPackages { get; }
        string CreateNewDefaultName(string baseName, string suffix);
    }
    public interface IPackageableElements : IAutomationList<IPackageableElement>
    {
        IEnumerable<ISenderReceiverInterface> SenderReceiverInterfaces { get; }
        IEnumerable<IImplementationDataType> ImplementationDataTypes { get; }
        IImplementationDataType AddNewImplementationDataType(string shortName);
        IBswModuleDescription AddNewBswModuleDescription(string shortName);
        IBswImplementation AddNewBswImplementation(string shortName);
        ISwcBswMapping AddNewSwcBswMapping(string shortName);
    }
    public interface IBoolean { void SetValue(bool value); }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate
{
    public interface IEcucValueCollection : IPackageableElement { ISystem EcuExtractRef { get; set; } }
    public interface IEcucModuleConfigurationValues : IPackageableElement
    {
        IBswImplementation ModuleDescriptionRef { get; set; }
        string DefinitionRefPath { get; }
        IAutosar RootAutosar { get; }
        IARPackage CreatePackageForBswElements(IARPackage package, string typeName, bool create);
    }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SystemTemplate
{
    public interface ISystem : IPackageableElement { IAutomationList<IRootSwCompositionPrototype> RootSoftwareCompositions { get; } }
    public interface IRootSwCompositionPrototype : IReferrable { ICompositionSwComponentType SoftwareCompositionTref { get; set; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Composition
{
    public interface ISwComponentPrototype : IReferrable { ISwComponentType TypeTref { get; set; } }
    public interface ICompositionSwComponentType : ISwComponentType { IAutomationList<ISwComponentPrototype> Components { get; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Components
{
    public interface ISwComponentType : IPackageableElement
    {
        IPortPrototypes Ports { get; }
        IImplementationDataType GetImplementationDataTypeForApplicationDataType(IApplicationDataType applicationDataType);
    }
    public interface IAtomicSwComponentType : ISwComponentType { IAutomationList<ISwcInternalBehavior> InternalBehaviors { get; } }
    public interface IPortPrototype : IReferrable
    {
        IPortInterface GetInterface();
        ISenderReceiverInterface SetNewSenderReceiverInterface();
        void SetSenderReceiverInterface(ISenderReceiverInterface portInterface);
        object GetRequiredComSpecs();
    }
    public interface IRPortPrototype : IPortPrototype { IRPortComSpecs RequiredComSpecs { get; } }
    public interface IPPortPrototype : IPortPrototype { }
    public interface IPortPrototypes : IAutomationList<IPortPrototype>
    {
        IRPortPrototype AddNewRPortPrototype(string shortName);
        IPPortPrototype AddNewPPortPrototype(string shortName);
    }
    public interface IVariableInAtomicSWCTypeInstanceRef { IPortPrototype PortPrototypeRef { get; set; } IDataPrototype TargetDataPrototypeRef { get; set; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Communication
{
    public interface IRPortComSpec : IAutomationBase { }
    public interface INonqueuedReceiverComSpec : IRPortComSpec { IVariableDataPrototype DataElementRef { get; set; } }
    public interface IRPortComSpecs : IAutomationList<IRPortComSpec> { INonqueuedReceiverComSpec AddNewNonqueuedReceiverComSpec(); }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.PortInterface
{
    public interface IPortInterface : IPackageableElement { }
    public interface ISenderReceiverInterface : IPortInterface
    {
        IAutomationList<IVariableDataPrototype> DataElements { get; }
        IAutomationList<IInvalidationPolicy> InvalidationPolicys { get; }
        IBoolean SetNewIsService();
    }
    public enum HandleInvalidEnum { keep, replace, dontInvalidate }
    public interface IInvalidationPolicy : IAutomationBase { IVariableDataPrototype DataElementRef { get; set; } HandleInvalidEnum HandleInvalid { get; set; } }
    public interface IArgumentDataPrototype : IDataPrototype { IAutosarDataType TypeTref { get; set; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Datatype
{
    public interface IAutosarDataType : IPackageableElement { }
    public interface IApplicationDataType : IAutosarDataType { }
    public interface IDataPrototype : IReferrable { }
    public interface IVariableDataPrototype : IDataPrototype
    {
        IAutosarDataType TypeTref { get; set; }
        SwImplPolicyEnum SwImplPolicy { get; set; }
        IValueSpecification InitValue { get; }
        INumericalValueSpecification SetNewInitValueNumericalValueSpecification();
        ISwDataDefProps GetOrCreateSwDataDefProps();
    }
    public interface IDataTypeMappingSet : IPackageableElement { IAutomationList<IDataTypeMap> DataTypeMaps { get; } }
    public interface IDataTypeMap : IAutomationBase
    {
        IApplicationDataType ApplicationDataTypeRef { get; set; }
        IImplementationDataType ImplementationDataTypeRef { get; set; }
    }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcInternalBehavior
{
    public interface ISwcInternalBehavior : IReferrable
    {
        bool SupportsMultipleInstantiation { get; set; }
        IAutomationList<IRunnableEntity> Runnables { get; }
    }
    public interface IRunnableEntity : IReferrable
    {
        string Symbol { get; set; }
        double MinimumStartInterval { get; set; }
        bool CanBeInvokedConcurrently { get; set; }
        IAutomationList<IVariableAccess> DataReceivePointByArguments { get; }
        IAutomationList<IVariableAccess> DataSendPoints { get; }
    }
    public interface IVariableAccess : IReferrable { IAutosarVariableRef AccessedVariable { get; } IAutosarVariableRef SetNewAccessedVariable(); }
    public interface IAutosarVariableRef
    {
        IVariableInAtomicSWCTypeInstanceRef AutosarVariableIref { get; }
        IVariableDataPrototype LocalVariableRef { get; set; }
        IVariableInAtomicSWCTypeInstanceRef SetNewAutosarVariableIref();
    }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcImplementation
{
    public interface ISwcImplementation : IImplementation { ISwcInternalBehavior BehaviorRef { get; set; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation
{
    public enum ProgramminglanguageEnum { c }
    public interface IImplementation : IPackageableElement
    {
        ProgramminglanguageEnum ProgrammingLanguage { get; set; }
        ISwcBswMapping SwcBswMappingRef { get; set; }
    }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.ImplementationDataTypes
{
    public interface IImplementationDataType : IAutosarDataType
    {
        string Category { get; set; }
        string TypeEmitter { get; set; }
        ISwBaseType BaseType { get; set; }
        ICompuMethod CompuMethod { get; }
    }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.SwcBswMapping
{
    public interface ISwcBswMapping : IPackageableElement
    {
        IBswInternalBehavior BswBehaviorRef { get; set; }
        ISwcInternalBehavior SwcBehaviorRef { get; set; }
    }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Constants
{
    public interface IValueSpecification { }
    public interface INumericalValueSpecification : IValueSpecification { INumericalValueVariationPoint SetNewValue(); }
    public interface INumericalValueVariationPoint { void SetValue(double value); }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.DataDictionary
{
    public enum SwCalibrationAccessEnum { notAccessible, readOnly, readWrite }
    public enum SwImplPolicyEnum { standard, @const, @fixed, measurementPoint, queued }
    public interface ISwDataDefProps { SwCalibrationAccessEnum SwCalibrationAccess { get; set; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswOverview
{
    public interface IBswModuleDescription : IPackageableElement
    {
        IAutomationList<IBswInternalBehavior> InternalBehaviors { get; }
        string CreateNewDefaultName(string baseName, string suffix);
    }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswBehavior
{
    public interface IBswInternalBehavior : IReferrable { }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswImplementation
{
    public interface IBswImplementation : IImplementation { IBswInternalBehavior BehaviorRef { get; set; } }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AsamHdo.BaseTypes
{
    public interface ISwBaseType : IPackageableElement { }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AsamHdo.ComputationMethod
{
    public interface ICompuMethod : IPackageableElement { }
}
