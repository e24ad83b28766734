using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    #region MetaData

    /// <summary>
    /// Representation of one SW-Component instance located on the configured ECU.
    /// </summary>
    public interface ISwComponentInstance : IModuleContainer
    {
        /// <summary>
        /// The implementation assigned to the ComponentPrototype.
        /// </summary>
        [Description("The Implementation which is assiged to the ComponentPrototype.")]
        string ImplementationRef { get; set; }

        /// <summary>
        /// Reference to the ServiceComponentPrototype.
        /// </summary>
        [Description("Reference to the ServiceComponentPrototype representing an particular service on this ECU.\r\n\r\nIf ServiceComponentPrototypeRef is specified there shall not be the SoftwareComponentInstanceRef specified.")]
        string ServiceComponentPrototypeRef { get; set; }

        /// <summary>
        /// Reference to a SW-Component ComponentPrototype.
        /// </summary>
        [Description("Reference to a SW-Component ComponentPrototype.\r\n\r\n\r\nIf SoftwareComponentInstanceRef is specified there shall not be the ServiceComponentPrototypeRef specified.\r\n\r\nSemantic Constraint:\r\nOnly ComponentPrototypes which have an AtomicSoftwareComponentType as <<isOfType>> shall be referenced here.")]
        string SoftwareComponentInstanceRef { get; set; }

        /// <summary>
        /// Implementations used for the data consistency of the ExclusiveAreas.
        /// </summary>
        [Description("Specifies the implementation to be used for the data consistency of this ExclusiveArea.")]
        IContainers<IExclusiveAreaImplementation> ExclusiveAreaImplementation { get; }

        /// <summary>
        /// Relationship between the NVRAM needs and the NvM module configuration.
        /// </summary>
        [Description("Specifies the relationship between the SW-Components NVRAMMapping / NVRAM needs and the NvM module configuration.")]
        IContainers<INVRamAllocation> NVRamAllocation { get; }

        /// <summary>
        /// Mapping of RunnableEntities onto OS tasks.
        /// </summary>
        [Description("Maps a RunnableEntity onto one OS Task based on the activating RTEEvent.\r\nEven if a RunnableEntity is executed in the caller's context this RunnableEntityMapping shall be specified, but no MappedToTask and PositionInTask elements given.")]
        IContainers<IRunnableEntityMapping> RunnableEntityMapping { get; }
    }
    #endregion
}
