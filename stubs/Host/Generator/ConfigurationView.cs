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

    public interface IRteConfig { }

    public interface IRteGeneration
    {
        EnumRteCalibrationSupport RteCalibrationSupport { get; }
        EnumRteGenerationMode RteGenerationMode { get; }
        EnumRteOptimizationMode RteOptimizationMode { get; }
        EnumRteSimulationLogging RteSimulationLogging { get; }
        long RteVfbTrace { get; }
    }

    public interface IRteOsInteraction
    {
        string RteOsCounterRef { get; set; }
        List<IRteUsedOsActivation> RteUsedOsActivation { get; }
    }

    public interface IRteUsedOsActivation
    {
        EnumRteExpectedTaskType RteExpectedTaskType { get; }
    }

    public interface IRteTest
    {
        bool RteTestSupportEnabled { get; }
        List<IRteTestPoint> RteTestPoints { get; }
        List<IRteTestService> RteTestServices { get; }
    }

    public interface IRteTestPoint
    {
        TestPointServiceKind Kind { get; }
    }

    public interface IRteTestService
    {
        string Name { get; }
        TestPointServiceBehavoir Behavoir { get; }
        List<IRteTestPoint> TestPoints { get; }
        IRteTestSignal EnableSignal { get; }
    }

    public interface IRteTestSignal
    {
        string RtePortName { get; }
        object SystemDeskEntity { get; }
    }

    public interface IRteDapSignal { }
}
