// Stand-in for the host tool's BSW plug-in base (not part of the plug-in): generated module interfaces of the /torneTec/Rte module.
using System;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces
{
    [DefinitionRef("/torneTec/Rte")]
    public interface IRte : IRte_RteIntervention
    {
        IContainers<IRteBaseTypeMapping> RteBaseTypeMapping { get; }
        IContainers<IRteBswModuleInstance> RteBswModuleInstance { get; }
        IRteGeneration RteGeneration { get; }
        IContainers<IRteOsInteraction> RteOsInteraction { get; }
        IContainers<IRteSwComponentInstance> RteSwComponentInstance { get; }
        IContainers<IRteSwComponentType> RteSwComponentType { get; }
    }

    [DefinitionRef("/torneTec/Rte")]
    public interface IRte_RteIntervention : IModule
    {
        IRteIntervention RteIntervention { get; }
    }

    public interface IRteBaseTypeMapping : IModuleContainer
    {
        string RteTargetConfigTypeName { get; set; }
        IParameters<string> RteSwBaseTypeRef { get; }
        string RteBaseTypeDescription { get; set; }
        Int64? RteBaseTypeNumberOfBits { get; set; }
        string RteBaseTypeCodedType { get; set; }
        double? RteBaseTypeMin { get; set; }
        double? RteBaseTypeMax { get; set; }
        Int64? RteBaseTypeAlignment { get; set; }
        EnumRteBaseTypeByteOrder RteBaseTypeByteOrder { get; set; }
        bool RteBaseTypeAtomicAccess { get; set; }
    }

    public interface IRteGeneration : IModuleContainer
    {
        EnumRteCalibrationSupport RteCalibrationSupport { get; set; }
        string RteComSignalIDTemplate { get; set; }
        IParameters<string> RteDataTypePackage { get; }
        bool RteDecimalConstants { get; set; }
        bool RteEfficientVectorHandling { get; set; }
        bool RteFunctionOptimization { get; set; }
        bool RteGenerateAllTasks { get; set; }
        bool RteGeneratePlatformTypes { get; set; }
        bool RteGenerateStdTypes { get; set; }
        bool? RteGenerateSwcTemplateFiles { get; set; }
        bool? RteGenerateSwcTemplateImplementation { get; set; }
        EnumRteGenerationMode RteGenerationMode { get; set; }
        Int64? RteLineBreakLimit { get; set; }
        Int64 RteLoopUnrollThreshold { get; set; }
        bool RteMeasurementSupport { get; set; }
        bool RteMemoryMappingEnabled { get; set; }
        bool? RteSerializeRteView { get; set; }
        EnumRteOptimizationMode RteOptimizationMode { get; set; }
        EnumRteSimulationLogging RteSimulationLogging { get; set; }
        bool RteTreatUnconnectedPortAsWarning { get; set; }
        bool RteVfbTraceEnabled { get; set; }
        IParameters<string> RteVfbTraceFunction { get; }
    }

    public interface IRteOsInteraction : IModuleContainer
    {
        string RteOsCounterRef { get; set; }
        double? RteOsCounterSecondsPerTicks { get; set; }
        IContainers<IRteUsedOsActivation> RteUsedOsActivation { get; }
    }

    public interface IRteUsedOsActivation : IModuleContainer
    {
        string RteActivationOsAlarmRef { get; set; }
        string RteActivationOsSchTblRef { get; set; }
        string RteActivationOsTaskRef { get; set; }
        double RteExpectedActivationOffset { get; set; }
        EnumRteExpectedTaskType RteExpectedTaskType { get; set; }
        double RteExpectedTickDuration { get; set; }
    }

    public interface IRteSwComponentType : IModuleContainer
    {
        string RteComponentTypeRef { get; set; }
        IContainers<IRteComponentTypeCalibration> RteComponentTypeCalibration { get; }
    }

    public interface IRteComponentTypeCalibration : IModuleContainer
    {
        bool RteCalibrationSupportEnabled { get; set; }
    }

    public interface IRteSwComponentInstance : IModuleContainer
    {
        string RteSoftwareComponentInstanceRef { get; set; }
        bool RteGenerateAR32API { get; set; }
        bool RteUsePtr2ArrayBaseType { get; set; }
        EnumRteSwGenerationMode RteSwGenerationMode { get; set; }
        IContainers<IRteEventToTaskMapping> RteEventToTaskMapping { get; }
        IContainers<IRteExclusiveAreaImplementation> RteExclusiveAreaImplementation { get; }
        IContainers<IRteInterrunableVariable> RteInterrunableVariable { get; }
        IContainers<IRteNvRamAllocation> RteNvRamAllocation { get; }
        IContainers<IRteWaitPoint> RteWaitPoint { get; }
    }

    public interface IRteEventToTaskMapping : IModuleContainer
    {
        string RteEventRef { get; set; }
        string RteMappedToTaskRef { get; set; }
        string RteUsedOsEventRef { get; set; }
    }

    public interface IRteExclusiveAreaImplementation : IModuleContainer
    {
        bool RteCanBeOmitted { get; set; }
        EnumRteExclusiveAreaImplMechanism RteExclusiveAreaImplMechanism { get; set; }
        string RteExclusiveAreaOsResourceRef { get; set; }
        string RteExclusiveAreaRef { get; set; }
    }

    public interface IRteInterrunableVariable : IModuleContainer
    {
        string InterRunnableVariableRef { get; set; }
        EnumIrvImplMechanism IrvImplMechanism { get; set; }
        bool RteCanBeOmitted { get; set; }
        string RteIrvOsResourceRef { get; set; }
    }

    public interface IRteNvRamAllocation : IModuleContainer
    {
        string RteNvmBlockRef { get; set; }
        string RteNvmRamBlockLocationSymbol { get; set; }
        string RteNvmRomBlockLocationSymbol { get; set; }
        string RteSwNvBlockDescriptorRef { get; set; }
        string RteSwNvRamMappingRef { get; set; }
    }

    public interface IRteWaitPoint : IModuleContainer
    {
        string RteEventRef { get; set; }
        string RteOsEventRef { get; set; }
        string RteWaitPointRef { get; set; }
    }

    public interface IRteBswModuleInstance : IModuleContainer
    {
        string RteBswImplementationRef { get; set; }
        string RteBswModuleConfigurationRef { get; set; }
        IContainers<IRteBswEventToTaskMapping> RteBswEventToTaskMapping { get; }
        IContainers<IRteBswExclusiveAreaImpl> RteBswExclusiveAreaImpl { get; }
        IContainers<IRteBswRequiredClientServerConnection> RteBswRequiredClientServerConnection { get; }
        IContainers<IRteBswRequiredModeGroupConnection> RteBswRequiredModeGroupConnection { get; }
        IContainers<IRteBswRequiredSenderReceiverConnection> RteBswRequiredSenderReceiverConnection { get; }
        IContainers<IRteBswRequiredTriggerConnection> RteBswRequiredTriggerConnection { get; }
    }

    public interface IRteBswEventToTaskMapping : IModuleContainer
    {
        string RteBswEventRef { get; set; }
        string RteBswUsedOsEventRef { get; set; }
    }

    public interface IRteBswExclusiveAreaImpl : IModuleContainer
    {
        string RteBswExclusiveAreaOsResourceRef { get; set; }
        string RteBswExclusiveAreaRef { get; set; }
        EnumRteExclusiveAreaImplMechanism RteExclusiveAreaImplMechanism { get; set; }
    }

    public interface IRteBswRequiredClientServerConnection : IModuleContainer
    {
        string RteBswProvidedClientServerEntryRef { get; set; }
        string RteBswRequiredClientServerEntryRef { get; set; }
    }

    public interface IRteBswRequiredModeGroupConnection : IModuleContainer
    {
        string RteBswRequiredModeGroupRef { get; set; }
    }

    public interface IRteBswRequiredSenderReceiverConnection : IModuleContainer
    {
        string RteBswRequiredVariableDataPrototypeRef { get; set; }
    }

    public interface IRteBswRequiredTriggerConnection : IModuleContainer
    {
        string RteBswRequiredTriggerRef { get; set; }
    }

    public interface IRteIntervention : IModuleContainer
    {
        bool RteInterventionEnabled { get; set; }
        IContainers<IRteInterventionPoint> RteInterventionPoint { get; }
        IContainers<IRteInterventionService> RteInterventionService { get; }
        IContainers<IRteInterventionServiceEnable> RteInterventionServiceEnable { get; }
    }

    public interface IRteInterventionPoint : IModuleContainer
    {
        EnumRteInterventionPointKind RteInterventionPointKind { get; set; }
        string AsynchronousServerCallResultPointRef { get; set; }
        string DataReadAccessRef { get; set; }
        string DataReceivePointByValueRef { get; set; }
        string DataReceivePointRef { get; set; }
        string DataSendPointRef { get; set; }
        string DataWriteAccessRef { get; set; }
        string DelegationPortDataElementRef { get; set; }
        string OperationArgumentRef { get; set; }
        string ReadVariableRef { get; set; }
        string ServerCallPointRef { get; set; }
        string WriteVariableRef { get; set; }
    }

    public interface IRteInterventionService : IModuleContainer
    {
        EnumRteInterventionServiceBehavior RteInterventionServiceBehavior { get; set; }
        string RteInterventionServiceCustomCode { get; set; }
        string RteInterventionServiceEnableRef { get; set; }
        string RteInterventionServiceRunnableRef { get; set; }
        IParameters<string> RteInterventionPointRef { get; }
        IRteInterventionServiceInput RteInterventionServiceInput { get; }
        IRteInterventionServiceOutput RteInterventionServiceOutput { get; }
    }

    public interface IRteInterventionServiceInput : IModuleContainer
    {
        EnumRteInterventionServiceInput? NullableChoiceRteInterventionServiceInput { get; set; }
        IContainers<IDataAccessPoint> DataAccessPoint { get; }
        IContainers<IRteServicePort> RteServicePort { get; }
    }

    public interface IRteInterventionServiceOutput : IModuleContainer
    {
        EnumRteInterventionServiceOutput? NullableChoiceRteInterventionServiceOutput { get; set; }
        IContainers<IDataAccessPoint1> DataAccessPoint { get; }
        IContainers<IRteServicePort1> RteServicePort { get; }
    }

    public interface IRteServicePort : IModuleContainer { string DataElementRef { get; set; } }

    public interface IRteServicePort1 : IModuleContainer { string DataElementRef { get; set; } }

    public interface IDataAccessPoint : IModuleContainer { string DapSignalRef { get; set; } }

    public interface IDataAccessPoint1 : IModuleContainer { string DapSignalRef { get; set; } }

    public interface IRteInterventionServiceEnable : IModuleContainer
    {
        EnumRteInterventionServiceEnableInput RteInterventionServiceEnableInput { get; set; }
        string DapSignalRef { get; set; }
        string DataElementRef { get; set; }
    }

    public enum EnumRteBaseTypeByteOrder { MSB_FIRST, MSB_LAST, MSW_FIRST_MSB_LAST, MSW_LAST_MSB_FIRST }
    public enum EnumRteCalibrationSupport { Auto, Manual, None, Calprm_blocks, Shared_rte_flags }
    public enum EnumRteGenerationMode { None, Client_server }
    public enum EnumRteOptimizationMode { Speed, Size }
    public enum EnumRteSimulationLogging { Disabled, Enabled }
    public enum EnumRteExpectedTaskType { ECC2, RTE_TASK_PERIODIC }
    public enum EnumRteSwGenerationMode { COMPATIBILITY_MODE, VENDOR_MODE }
    public enum EnumRteExclusiveAreaImplMechanism { COOPERATIVE_RUNNABLE_PLACEMENT, OS_INTERRUPT_BLOCKING, ALL_INTERRUPT_BLOCKING, OS_RESOURCE, GENERIC_USER_DEFINED, OS_SPINLOCK }
    public enum EnumIrvImplMechanism { COMCOM_IRVIMPLMECH_SINGLEORACCESS }
    public enum EnumRteInterventionPointKind { Observe, Gain, Offset, Os, dataPoint, otherPoint, modePoint }
    public enum EnumRteInterventionServiceBehavior { immediately, queued }
    public enum EnumRteInterventionServiceInput { None, Dap, RteValueAccessPoint, DataAccessPoint }
    public enum EnumRteInterventionServiceOutput { None, Dap, RteValueAccessPoint, DataAccessPoint }
    public enum EnumRteInterventionServiceEnableInput { DataElement, RteValueAccessPoint, DataAccessPoint, EnumRteInterventionServiceEnableInput_Value, EnumRteInterventionServiceEnableInput_Dapsignal }
}
