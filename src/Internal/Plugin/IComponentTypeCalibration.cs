using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    #region MetaData

    /// <summary>
    /// Defines the sub-container per Software Component.
    /// For each SW-C a Calibration connection decision container shall be instantiated
    /// </summary>
    public interface IComponentTypeCalibration : IModuleContainer
    {
        #region Attributes

        /// <summary>
        /// The Calibration of the specific SW-C which is represented by this container 
        /// shall be supported by the RTE generator or not.
        /// </summary>
		[Description("Enables calibration support for the specified CalprmComponentType or AtomicSoftwareComponentType.")]
        bool CalibrationSupportEnabled { get; set; }

        /// <summary>
        /// Reference to the CalprmComponentType or AtomicSoftwareComponentType.
        /// </summary>
        [Description("Reference to the CalprmComponentType or AtomicSoftwareComponentType.")]
        string ComponentTypeRef { get; set; }

        #endregion
    }
    #endregion
}
