using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    #region MetaData

    /// <summary>
    /// The RTE module with its generation settings and the configured SW-Component instances.
    /// </summary>
    public interface IRte : IModule
    {
        /// <summary>
        /// Calibration settings per component type.
        /// </summary>
        [Description("Specifies for each CalprmComponentType or AtomicSoftwareComponentType whether calibration is enabled.")]
        IContainers<IComponentTypeCalibration> ComponentTypeCalibration { get; }

        /// <summary>
        /// Parameters for the configuration of the RTE generation.
        /// </summary>
        [Description("This container holds the parameters for the configuration of the RTE Generation.")]
        IRteGeneration RteGeneration { get; }

        /// <summary>
        /// SW-Component instances located on the configured ECU.
        /// </summary>
        [Description("Representation of one SW-Component instance located on the to be configured ECU. All subcontainer configuration aspects are in relation to this SW-Component instance.\r\n\r\nThe SwComponentInstance can be either an ApplicationSoftwareComponenInstance or a ServiceComponentInstance.")]
        IContainers<ISwComponentInstance> SwComponentInstance { get; }
    }
    #endregion
}
