using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    #region MetaData

	/// <summary>
	/// Generation settings for the RTE, shown to the user through their Description attributes.
	/// Enum member names are kept in upper case, so renaming them changes the values that are shown
	/// and stored.
	/// </summary>
	[Description("Switch between the two available optimization modes of the RTE generator.")]
    public enum EnumRteOptimizationMode
	{
        MEMORY,
        RUNTIME
	}

	[Description("Switch between the two available generation modes of the RTE generator.")]
    public enum EnumRteGenerationMode
	{
        COMPATIBILITY_MODE,
        VENDOR_MODE
	}

	/// <summary>
	/// NONE switches calibration support off for the whole generated RTE. The other members choose
	/// how calibration is supported.
	/// </summary>
	[Description("The RTE generator shall have the option to switch off support for calibration for generated RTE code. This option shall influence complete RTE code at once.")]
	public enum EnumRteCalibrationSupport
	{
        DOUBLE_POINTERED,
        INITIALIZED_RAM,
        NONE,
        SINGLE_POINTERED
	}
 
    /// <summary>
    /// Global generation settings. IRte exposes them through its RteGeneration property.
    /// </summary>
    public interface IRteGeneration : IModuleContainer
    {
        /// <summary>
        /// Switch between the two available optimization modes of the RTE generator.
        /// </summary>
		[Description("Switch between the two available optimization modes of the RTE generator.")]
        EnumRteOptimizationMode RteOptimizationMode { get; set; }
		
        /// <summary>
        /// Switch between the two available generation modes of the RTE generator.
        /// </summary>
		[Description("Switch between the two available generation modes of the RTE generator.")]
        EnumRteGenerationMode RteGenerationMode { get; set; }
		
        /// <summary>
        /// The RTE generator shall have the option to switch off support for measurement for generated RTE code.
        /// This option shall influence complete RTE code at once.
        /// </summary>
		[Description("The RTE generator shall have the option to switch off support for measurement for generated RTE code. " + 
                     "This option shall influence complete RTE code at once.")]
        bool RteMeasurementSupport { get; set; }

        /// <summary>
        /// The RTE generator shall have the option to switch off support for calibration for generated RTE code.
        /// This option shall influence complete RTE code at once.
        /// </summary>
		[Description("The RTE generator shall have the option to switch off support for calibration for generated RTE code. " +
                     "This option shall influence complete RTE code at once.")]
        EnumRteCalibrationSupport RteCalibrationSupport { get; set; }

        /// <summary>
        /// The RTE generator shall globally enable VFB tracing when RTE_VFB_TRACE
        /// is defined in the RTE configuration header file as a non-zero integer.
        /// The RTE generator shall globally disable VFB tracing when RTE_VFB_TRACE
        /// is defined in the RTE configuration header file as 0.
        /// </summary>
		[Description("The RTE generator shall globally enable VFB tracing when RTE_VFB_TRACE is defined in the RTE configuration header file as a non-zero integer.\r\nThe RTE generator shall globally disable VFB tracing when RTE_VFB_TRACE is defined in the RTE configuration header file as 0.")]
        long RteVfbTrace { get; set; }

        /// <summary>
        /// The RTE generator shall enable VFB tracing for a given hook function
        /// when there is a #define in the RTE configuration header file
        /// for the hook function name and tracing is globally enabled.
        /// Example: #define Rte_WriteHook_i1_p1_a_Start
        /// </summary>
		[Description("The RTE generator shall enable VFB tracing for a given hook function when there is a #define in the RTE configuration header file for the hook function name and tracing is globally enabled.\r\nExample: #define Rte_WriteHook_i1_p1_a_Start")]
        IParameters<string> RteVfbTraceFunction { get; }
    }
    #endregion
}
