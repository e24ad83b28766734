namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Minimal;
    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// This is the SystemModel class for your BSW Plugin.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    [DefinitionRef("/AUTOSAR/EcucDefs/Rte")]
    public interface IRte : IRte_RteBswModuleInstance, IRte_RteSwComponentInstance, IRte_RteSwComponentType
    {
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    [DefinitionRef("/AUTOSAR/EcucDefs/Rte")]
    public partial interface IRte_RteBswModuleInstance : IModule
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// This container is defining the instances of BSW ModuleInstances that are realized by the RTE.
        /// </summary>
        IContainers<IRteBswModuleInstance> RteBswModuleInstance { get; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Allows to specify the RTE/SchM related configuration aspects for one BSW Module instance being realized by the Rte.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteBswModuleInstance : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the BswImplementation for which the Rte /SchM is configured.
        /// </summary>
        [Description("Reference to the BswImplementation for which the Rte /SchM is configured.")]
        string RteBswImplementationRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the ECU Configuration Values provided for this BswImplementation.
        /// </summary>
        [Description("Reference to the ECU Configuration Values provided for this BswImplementation.")]
        string RteBswModuleConfigurationRef { get; set; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Represents one ExclusiveArea of one BswImplementation. Used to specify the implementation means of this ExclusiveArea.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteBswExclusiveAreaImpl : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// To be used implementation mechanism for the specified ExclusiveArea.
        /// </summary>
        [Description("To be used implementation mechanism for the specified ExclusiveArea.")]
        EnumRteExclusiveAreaImplMechanism RteExclusiveAreaImplMechanism { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the ExclusiveArea for which the implementation mechanism shall be specified.
        /// </summary>
        [Description("Reference to the ExclusiveArea for which the implementation mechanism shall be specified.")]
        string RteBswExclusiveAreaRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Optional reference to an OsResource in case RteExclusiveAreaImplMechanism is configured to OS_RESOURCE for this ExclusiveArea.
        /// </summary>
        [Description("Optional reference to an OsResource in case RteExclusiveAreaImplMechanism is configured to OS_RESOURCE for this ExclusiveArea.")]
        string RteBswExclusiveAreaOsResourceRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Optional reference to an OsSpinlock in case RteExclusiveAreaImplMechanism is configured to OS_SPINLOCK for this ExclusiveArea.
        /// </summary>
        [Description("Optional reference to an OsSpinlock in case RteExclusiveAreaImplMechanism is configured to OS_SPINLOCK for this ExclusiveArea.")]
        string RteBswExclusiveAreaOsSpinlockRef { get; set; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Defines the connection between one requiredClientServerEntry and one providedClientServerEntry of a BswModuleDescription. This container shall be provided on the client side of the connection.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteBswRequiredClientServerConnection : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference the providedClientServerEntry for this connection.
        /// </summary>
        [Description("Reference the providedClientServerEntry for this connection.")]
        string RteBswProvidedClientServerEntryRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the RteBswModuleInstance configuration container which identifies the instance of the BSW Module.
        /// </summary>
        [Description("Reference to the RteBswModuleInstance configuration container which identifies the instance of the BSW Module.")]
        string RteBswProvidedClientServerEntryModInstRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference the requiredClientServerEntry for this connection.
        /// </summary>
        [Description("Reference the requiredClientServerEntry for this connection.")]
        string RteBswRequiredClientServerEntryRef { get; set; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Defines the connection between one requiredData and one providedData of a BswModuleDescription. This container shall be provided on the receiver side of the connection.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteBswRequiredSenderReceiverConnection : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the RteBswModuleInstance configuration container which identifies the instance of the BSW Module.
        /// </summary>
        [Description("Reference to the RteBswModuleInstance configuration container which identifies the instance of the BSW Module.")]
        string RteBswProvidedDataModInstRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference the providedData for this connection.
        /// </summary>
        [Description("Reference the providedData for this connection.")]
        string RteBswProvidedVariableDataPrototypeRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference the requiredData for this connection.
        /// </summary>
        [Description("Reference the requiredData for this connection.")]
        string RteBswRequiredVariableDataPrototypeRef { get; set; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Defines the connection between one requiredTrigger of this BSW Module instance and one releasedTrigger instance.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteBswRequiredTriggerConnection : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the RteBswModuleInstance configuration container which identifies the instance of the BSW Module.
        /// </summary>
        [Description("Reference to the RteBswModuleInstance configuration container which identifies the instance of the BSW Module.")]
        string RteBswReleasedTriggerModInstRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// References the releasedTrigger to which this requiredTrigger shall be connected.
        /// </summary>
        [Description("References the releasedTrigger to which this requiredTrigger shall be connected.")]
        string RteBswReleasedTriggerRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// References one requiredTrigger which shall be connected to the releasedTrigger.
        /// </summary>
        [Description("References one requiredTrigger which shall be connected to the releasedTrigger.")]
        string RteBswRequiredTriggerRef { get; set; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// This is the SystemModel class for your BSW Plugin.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    [DefinitionRef("/AUTOSAR/EcucDefs/Rte")]
    public partial interface IRte_RteSwComponentInstance : IModule
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// This container is defining the instances of SwComponentPrototypes that are realized by the RTE.
        /// </summary>
        IContainers<IRteSwComponentInstance> RteSwComponentInstance { get; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Provides the configuration information to the Rte for one SwComponentPrototype.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteSwComponentInstance : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to a SwComponentPrototype.
        /// </summary>
        [Description("Reference to a SwComponentPrototype.")]
        string RteSoftwareComponentInstanceRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Maps an instance of a RunnableEntity onto one OsTask based on the activating RTEEvent.
        /// </summary>
        [Description("Maps an instance of a RunnableEntity onto one OsTask based on the activating RTEEvent.")]
        IContainers<IRteEventToTaskMapping> RteEventToTaskMapping { get; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Specifies the implementation to be used for the data consistency of this ExclusiveArea.
        /// </summary>
        [Description("Specifies the implementation to be used for the data consistency of this ExclusiveArea.")]
        IContainers<IRteExclusiveAreaImplementation> RteExclusiveAreaImplementation { get; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Specifies the relationship between the AtomicSwComponentType's NVRAMMapping / NVRAM needs and the NvM module configuration.
        /// </summary>
        [Description("Specifies the relationship between the AtomicSwComponentType's NVRAMMapping / NVRAM needs and the NvM module configuration.")]
        IContainers<IRteNvRamAllocation> RteNvRamAllocation { get; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Maps an instance of a RunnableEntity onto one OsTask based on the activating RTEEvent.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteEventToTaskMapping : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Activation offset in seconds.
        /// </summary>
        [Description("Activation offset in seconds.")]
        Nullable<double> RteActivationOffset { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Each RunnableEntity mapped to an OsTask has a specific position within the task execution.
        /// </summary>
        [Description("Each RunnableEntity mapped to an OsTask has a specific position within the task execution.")]
        Nullable<long> RtePositionInTask { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the description of the RTEEvent which is pointing to the RunnableEntity being mapped. This allows a fine grained mapping of RunnableEntites based on the activating RTEEvent.
        /// </summary>
        [Description("Reference to the description of the RTEEvent which is pointing to the RunnableEntity being mapped. This allows a fine grained mapping of RunnableEntites based on the activating RTEEvent.")]
        string RteEventRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the OsTask the RunnableEntity activated by the RteEventRef is mapped to.
        /// </summary>
        [Description("Reference to the OsTask the RunnableEntity activated by the RteEventRef is mapped to.")]
        string RteMappedToTaskRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// If an OsEvent is used to activate the OsTask this RteEvent is mapped to it shall be referenced here.
        /// </summary>
        [Description("If an OsEvent is used to activate the OsTask this RteEvent is mapped to it shall be referenced here.")]
        string RteUsedOsEventRef { get; set; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Specifies a relationship between one specific exclusive area and its implementation to be used for data consistency.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteExclusiveAreaImplementation : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// To be used implementation mechanism for the specified ExclusiveArea.
        /// </summary>
        [Description("To be used implementation mechanism for the specified ExclusiveArea.")]
        EnumRteExclusiveAreaImplMechanism RteExclusiveAreaImplMechanism { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the ExclusiveArea.
        /// </summary>
        [Description("Reference to the ExclusiveArea.")]
        string RteExclusiveAreaRef { get; set; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Specifies the relationship between the AtomicSwComponentType's NVRAMMapping and the NvM module configuration.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteNvRamAllocation : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the NvBlockDescriptor in case the RTE needs to call the NvM directly (e.g. for the supportDirtyFlag feature).
        /// </summary>
        [Description("Reference to the NvBlockDescriptor in case the RTE needs to call the NvM directly (e.g. for the supportDirtyFlag feature).")]
        string RteSwNvBlockDescriptorRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the SwSeriveDependency which is used to specify the NvBlockNeeds.
        /// </summary>
        [Description("Reference to the SwSeriveDependency which is used to specify the NvBlockNeeds.")]
        string RteSwNvRamMappingRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the used NvM block for storage of the NVRAMMapping information.
        /// </summary>
        [Description("Reference to the used NvM block for storage of the NVRAMMapping information.")]
        string RteNvmBlockRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// This is the name of the linker object name where the NVRam Block will be mirrored by the Nvm.
        /// </summary>
        [Description("This is the name of the linker object name where the NVRam Block will be mirrored by the Nvm.")]
        string RteNvmRamBlockLocationSymbol { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// This is the name of the linker object name where the NVRom Block will be accessed by the Nvm.
        /// </summary>
        [Description("This is the name of the linker object name where the NVRom Block will be accessed by the Nvm.")]
        string RteNvmRomBlockLocationSymbol { get; set; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// This is the SystemModel class for your BSW Plugin.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    [DefinitionRef("/AUTOSAR/EcucDefs/Rte")]
    public partial interface IRte_RteSwComponentType : IModule
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// This container is defining the implementation to be used for the SwComponentTypes realized by the RTE.
        /// </summary>
        IContainers<IRteSwComponentType> RteSwComponentType { get; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Provides the configuration information to the Rte for one SwComponentPrototype.
    /// </summary>
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteSwComponentType : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to either AtomicSwComponentType or ParameterSwComponentType.
        /// </summary>
        [Description("Reference to either AtomicSwComponentType or ParameterSwComponentType.")]
        string RteComponentTypeRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// The Implementation which shall be assigned to the SwComponentType.
        /// </summary>
        [Description("The Implementation which shall be assigned to the SwComponentType.")]
        string RteImplementationRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Specifies for each ParameterSwComponentType or AtomicSwComponentType whether calibration is enabled.
        /// </summary>
        [Description("Specifies for each ParameterSwComponentType or AtomicSwComponentType whether calibration is enabled.")]
        IContainers<IRteComponentTypeCalibration> RteComponentTypeCalibration { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteComponentTypeCalibration : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Enables calibration support for the specified ParameterSwComponentType or AtomicSwComponentType.
        /// </summary>
        [Description("Enables calibration support for the specified ParameterSwComponentType or AtomicSwComponentType.")]
        bool RteCalibrationSupportEnabled { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the SwAddrMethod for which software calibration support shall be enabled.
        /// </summary>
        [Description("Reference to the SwAddrMethod for which software calibration support shall be enabled.")]
        IParameters<string> RteCalibrationSwAddrMethodRef { get; }
    }

    /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
    /// Allows specifying additional details of the SchM (Module Scheduler) implementation for a BswModule for the RTE generation procedure.
    /// </summary>
    public partial interface IRteBswModuleInstance
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Maps a BswModuleEntity onto an OsTask based on the activating BswEvent. A BswModuleEntity can be activated by more than one BswEvent and thus be mapped to more than one OsTask. In the case of a BswSchedulableEntity executed via a direct function call this RteBswEventToTaskMapping is still specified but no RteBswMappedToTaskRef element is included. The RteBswPositionInTask parameter is necessary to provide an ordering of events invoked by the same RTE API.
        /// </summary>
        [Description("Maps a BswModuleEntity onto an OsTask based on the activating BswEvent. A BswModuleEntity can be activated by more than one BswEvent and thus be mapped to more than one OsTask. In the case of a BswSchedulableEntity executed via a direct function call this RteBswEventToTaskMapping is still specified but no RteBswMappedToTaskRef element is included. The RteBswPositionInTask parameter is necessary to provide an ordering of events invoked by the same RTE API.")]
        IContainers<IRteBswEventToTaskMapping> RteBswEventToTaskMapping { get; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Represents one ExclusiveArea of one BswImplementation. Used to specify the implementation means of this ExclusiveArea.
        /// </summary>
        [Description("Represents one ExclusiveArea of one BswImplementation. Used to specify the implementation means of this ExclusiveArea.")]
        IContainers<IRteBswExclusiveAreaImpl> RteBswExclusiveAreaImpl { get; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Defines the connection between one requiredClientServerEntry and one providedClientServerEntry of a BswModuleDescription. This container shall be provided on the client side of the connection.
        /// </summary>
        [Description("Defines the connection between one requiredClientServerEntry and one providedClientServerEntry of a BswModuleDescription. This container shall be provided on the client side of the connection.")]
        IContainers<IRteBswRequiredClientServerConnection> RteBswRequiredClientServerConnection { get; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Defines the connection between one requiredModeGroup of this BSW Module instance and one providedModeGroup instance.
        /// </summary>
        [Description("Defines the connection between one requiredModeGroup of this BSW Module instance and one providedModeGroup instance.")]
        IContainers<IRteBswRequiredModeGroupConnection> RteBswRequiredModeGroupConnection { get; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Defines the connection between one requiredData and one providedData of a BswModuleDescription. This container shall be provided on the receiver side of the connection.
        /// </summary>
        [Description("Defines the connection between one requiredData and one providedData of a BswModuleDescription. This container shall be provided on the receiver side of the connection.")]
        IContainers<IRteBswRequiredSenderReceiverConnection> RteBswRequiredSenderReceiverConnection { get; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Defines the connection between one requiredTrigger of this BSW Module instance and one releasedTrigger instance.
        /// </summary>
        [Description("Defines the connection between one requiredTrigger of this BSW Module instance and one releasedTrigger instance.")]
        IContainers<IRteBswRequiredTriggerConnection> RteBswRequiredTriggerConnection { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public partial interface IRteBswRequiredModeGroupConnection : IModuleContainer
    {
        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// References the providedModeGroupPrototype to which this requiredModeGroup shall be connected.
        /// </summary>
        [Description("References the providedModeGroupPrototype to which this requiredModeGroup shall be connected.")]
        string RteBswProvidedModeGroupRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// References requiredModeGroupPrototype which shall be connected to the providedModeGroupPrototype.
        /// </summary>
        [Description("References requiredModeGroupPrototype which shall be connected to the providedModeGroupPrototype.")]
        string RteBswRequiredModeGroupRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// This defines the effective ModeDeclarationMappingSet in the case that the provided ModeDeclarationGroupPrototype and the required ModeDeclarationGroupPrototype are not compatible.
        /// </summary>
        [Description("This defines the effective ModeDeclarationMappingSet in the case that the provided ModeDeclarationGroupPrototype and the required ModeDeclarationGroupPrototype are not compatible.")]
        string RteModeDeclarationMappingSetRef { get; set; }

        /// <summary namespace = "torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar">
        /// Reference to the RteBswModuleInstance configuration container which identifies the instance of the BSW Module.
        /// </summary>
        [Description("Reference to the RteBswModuleInstance configuration container which identifies the instance of the BSW Module.")]
        string RteBswProvidedModeGrpModInstRef { get; set; }
    }
}
