using System.CodeDom.Compiler;
using System.ComponentModel;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar
{
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    [Description("To be used implementation mechanism for the specified ExclusiveArea.")]
    public enum EnumRteExclusiveAreaImplMechanism
    {
        ALL_INTERRUPT_BLOCKING,
        COOPERATIVE_RUNNABLE_PLACEMENT,
        OS_INTERRUPT_BLOCKING,
        OS_RESOURCE,
        GENERIC_USER_DEFINED,
        OS_SPINLOCK,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    [Description("Switch between the two available generation modes of the RTE generator.")]
    public enum EnumRteGenerationMode
    {
        COMPATIBILITY_MODE,
        COMPATIBILITY_MODE_NO_SRC_OPT,
        VENDOR_MODE,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    [Description("Switch between the two available optimization modes of the RTE generator.")]
    public enum EnumRteOptimizationMode
    {
        MEMORY,
        RUNTIME,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    [Description("The RTE generator shall have the option to switch off support for calibration for generated RTE code. This option shall influence complete RTE code at once.")]
    public enum EnumRteCalibrationSupport
    {
        DOUBLE_POINTERED,
        INITIALIZED_RAM,
        NONE,
        SINGLE_POINTERED,
        OFFLINE,
    }
}
