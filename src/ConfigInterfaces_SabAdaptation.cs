using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
namespace torneTec.SystemDesk.Components.RteGenerationController
{
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Sab")]
    public interface ISab : ISab_SabDataTypeConfiguration, ISab_SabStateManagement
    {
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Sab")]
    public interface ISab_SabDataTypeConfiguration : IModule
    {
        IContainers<ISabDataTypeConfiguration> SabDataTypeConfiguration { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface ISabDataTypeConfiguration : IModuleContainer
    {
        /// <summary>
        /// If this flag is true, then the V-ECU implementation code contains the definition for
        /// Bool, Int8, Int16, Int32, Float32 and Float64 in a file called 'Rte_Type.h'.
        /// Set this value to false, if the typedefs are not contained.
        /// </summary>
        [Description("If this flag is true, then the V-ECU implementation code contains the definition for Bool, Int8, Int16, Int32, Float32 and Float64 in a file called 'Rte_Type.h'. Set this value to false, if the typedefs are not contained.")]
        bool? Sab_RteTypeContains_Bool_Intxx_Floatxx { get; set; }

        /// <summary>
        /// If this flag is true, then the V-ECU implementation code contains the definition for
        /// UInt8, UInt16 and UInt32 in a file called 'Rte_Type.h'.
        /// Set this value to false, if the typedefs are not contained.
        /// </summary>
        [Description("If this flag is true, then the V-ECU implementation code contains the definition for UInt8, UInt16 and UInt32 in a file called 'Rte_Type.h'. Set this value to false, if the typedefs are not contained.")]
        bool? Sab_RteTypeContains_UIntxx { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Sab")]
    public interface ISab_SabStateManagement : IModule
    {
        ISabStateManagement SabStateManagement { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface ISabStateManagement : IModuleContainer
    {
        /// <summary>
        /// If this flag is true, then the V-ECU startup is immediately executed when the
        /// simulation state Running is reached, otherwise the simulator backplane waits until
        /// the PowerOn and Reset signals are nonzero,
        /// before the SabStartupFunction is invoked.
        /// </summary>
        [Description("If this flag is true, then the V-ECU startup is immediately executed when the simulation state Running is reached, otherwise the simulator backplane waits until the PowerOn and Reset signals are nonzero, before the SabStartupFunction is invoked.")]
        bool? SabAutostart { get; set; }

        /// <summary>
        /// Name of the C-function which is called when the AUTOSAR OS is shut down, i.e. during
        /// ShutdownOs(). This function has to be provided by the V-ECU implementation
        /// code. For an AUTOSAR ECU, this is the ECU State Manager function EcuM_Shutdown(). 
        /// SabShutdownFunction is a void-void function. The prototype is declared as an
        /// external function in Sab_Cfg.h. 
        /// The SabShutdownFunction is optional.
        /// If this function is set, it will be called from the OS shutdown hook, thus the usage of
        /// a custom OS shutdown hook is not possible.
        /// </summary>
        [Description("Name of the C-function which is called when the AUTOSAR OS is shut down, i.e. during ShutdownOs(). This function has to be provided by the V-ECU implementation code. For an AUTOSAR ECU, this is the ECU State Manager function EcuM_Shutdown(). \r\nSabShutdownFunction is a void-void function. The prototype is declared as an external function in Sab_Cfg.h. \r\nThe SabShutdownFunction is optional.\r\nIf this function is set, it will be called from the OS shutdown hook, thus the usage of a custom OS shutdown hook is not possible.")]
        string SabShutdownFunction { get; set; }

        /// <summary>
        /// Name of the C-function which is called to initate a startup of the V-ECU. This
        /// function has to be provided by the V-ECU implementation code. For an AUTOSAR ECU,
        /// this is the initialization function of the ECU
        /// State Manager, EcuM_Init().
        /// </summary>
        [Description("Name of the C-function which is called to initate a startup of the V-ECU. This function has to be provided by the V-ECU implementation code. For an AUTOSAR ECU, this is the initialization function of the ECU State Manager, EcuM_Init().")]
        string SabStartupFunction { get; set; }
    }
}
