// Stand-in for the host's RTE code generator (not part of the plug-in): the configuration view the generator reads,
// implemented by the plug-in's RteTlView*Wrapper classes.
using System.Collections.Generic;

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes
{
    public enum EnumRteCalibrationSupport { Auto, Manual, None, Calprm_blocks, Shared_rte_flags }
    public enum EnumRteGenerationMode { None, ClientServer }
    public enum EnumRteOptimizationMode { Speed, Size }
    public enum EnumRteSimulationLogging { Disabled, Enabled }
    public enum EnumRteExpectedTaskType { AutoDetection, ECC2 }
    public enum TestPointServiceKind { ReadData, OtherData, ModeSwitchNotification }
    public enum TestPointServiceBehavoir { queued, immediate }

    public interface IRteConfig
    {
        IRteGeneration RteGeneration { get; }
        IRteOsInteraction RteOsInteraction { get; }
        IRteTest RteTest { get; }
    }

    public interface IRteGeneration
    {
        object Container { get; }
        EnumRteCalibrationSupport RteCalibrationSupport { get; }
        string RteComSignalIDTemplate { get; }
        bool RteDecimalConstants { get; }
        bool RteEfficientVectorHandling { get; }
        bool RteFunctionOptimization { get; }
        bool RteGenerateAllTasks { get; }
        bool RteGeneratePlatformTypes { get; }
        bool RteGenerateStdTypes { get; }
        EnumRteGenerationMode RteGenerationMode { get; }
        long? RteLineBreakLimit { get; }
        long RteLoopUnrollThreshold { get; }
        bool RteMeasurementSupport { get; }
        bool RteMemoryMappingEnabled { get; }
        EnumRteOptimizationMode RteOptimizationMode { get; }
        EnumRteSimulationLogging RteSimulationLogging { get; }
        bool RteTreatUnconnectedPortAsWarning { get; }
        long RteVfbTrace { get; }
    }

    public interface IRteOsInteraction
    {
        double? RteOsCounterSecondsPerTicks { get; set; }
        string RteOsCounterRef { get; set; }
        List<IRteUsedOsActivation> RteUsedOsActivation { get; }
    }

    public interface IRteUsedOsActivation
    {
        string RteActivationOsTaskRef { get; }
        string RteActivationOsAlarmRef { get; }
        double RteExpectedActivationOffset { get; }
        EnumRteExpectedTaskType RteExpectedTaskType { get; }
        double RteExpectedTickDuration { get; }
    }

    public interface IRteTest
    {
        bool RteTestSupportEnabled { get; }
        List<IRteTestPoint> RteTestPoints { get; }
        List<IRteTestService> RteTestServices { get; }
    }

    public interface IRteTestPoint
    {
        object SystemDeskEntity { get; }
        string ElementRef { get; }
        TestPointServiceKind Kind { get; }
        string Name { get; }
        string RteServicePort { get; }
    }

    public interface IRteTestService
    {
        object SystemDeskEntity { get; }
        string Description { get; }
        string Name { get; }
        TestPointServiceBehavoir Behavoir { get; }
        string CustomCode { get; }
        List<IRteTestPoint> TestPoints { get; }
        IRteTestSignal InputSignal { get; }
        IRteTestSignal OutputSignal { get; }
        IRteTestSignal EnableSignal { get; }
    }

    public interface IRteTestSignal
    {
        List<IRteDapSignal> DapSignals { get; }
        string RteElementName { get; }
        string RtePortName { get; }
        object SystemDeskEntity { get; }
    }

    public interface IRteDapSignal
    {
        string FunctionName { get; }
        string DapBaseType { get; }
        string BlockName { get; }
        string GroupName { get; }
        string SignalName { get; }
        object SystemDeskEntity { get; }
        string EntryFunctionName { get; }
        string ExitFunctionName { get; }
    }
}
