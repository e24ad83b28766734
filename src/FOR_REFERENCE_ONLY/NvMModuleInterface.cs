namespace FOR_REFERENCE_ONLY
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    using torneTec.CmnEcuConfigBaseServices;

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    [DefinitionRef("/torneTec_Sim/NvM")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/NvM")]
    public partial interface INvM_NvMCommon : IModule, IContainerHome, IContainerSource, IApplyCancel
    {
        INvMCommon NvMCommon { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    [DefinitionRef("/torneTec_Sim/NvM")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/NvM")]
    public partial interface INvM_NvMBlockDescriptor : IModule, IContainerHome, IContainerSource, IApplyCancel
    {
        IContainers<INvMBlockDescriptor> NvMBlockDescriptor { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    [DefinitionRef("/torneTec_Sim/NvM")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/NvM")]
    public partial interface INvM_NvmDemEventParameterRefs : IModule, IContainerHome, IContainerSource, IApplyCancel
    {
        IContainers<INvmDemEventParameterRefs> NvmDemEventParameterRefs { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    [Description("Preprocessor switch to enable some API calls which are related to NVM API configuration classes.")]
    public enum EnumNvMApiConfigClass
    {
        NVM_API_CONFIG_CLASS_1,
        NVM_API_CONFIG_CLASS_2,
        NVM_API_CONFIG_CLASS_3,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    [Description("Defines CRC data width for the NVRAM block. Default: NVM_CRC16, i.e. CRC16 will be used  if NVM_BLOCK_USE_CRC==true")]
    public enum EnumNvMBlockCrcType
    {
        NVM_CRC16,
        NVM_CRC32,
        NVM_CRC8,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    [Description("Defines the block management type for the NVRAM block.[NVM137]")]
    public enum EnumNvMBlockManagementType
    {
        NVM_BLOCK_DATASET,
        NVM_BLOCK_NATIVE,
        NVM_BLOCK_REDUNDANT,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    [Description("This parameter is just a container for the parameters for EA and FEE")]
    public enum EnumNvMTargetBlockReference
    {
        NvMEaRef,
        NvMFeeRef,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    public partial interface INvMCommon : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        [Description("Preprocessor switch to enable some API calls which are related to NVM API configuration classes.")]
        EnumNvMApiConfigClass NvMApiConfigClass { get; set; }

        [Description("This parameter specifies whether BswM is informed about the current status of the multiblock job.")]
        Boolean NvMBswMMultiBlockJobStatusInformation { get; set; }

        [Description("Configuration ID regarding the NV memory layout. This configuration ID shall be published as e.g. a SW-C shall have the possibility to write it to NV memory.")]
        Int64 NvMCompiledConfigId { get; set; }

        [Description("If CRC is configured for at least one NVRAM block, this parameter defines the maximum number of bytes which shall be processed within one cycle of job processing.")]
        Int64 NvMCrcNumOfBytes { get; set; }

        [Description("Defines the number of least significant bits which shall be used to address a certain dataset of a NVRAM block within the interface to the memory hardware abstraction.")]
        Int64 NvMDatasetSelectionBits { get; set; }

        [Description("Pre-processor switch to enable and disable development error detection.")]
        Boolean NvMDevErrorDetect { get; set; }

        [Description("Preprocessor switch to enable switching memory drivers to fast mode during performing NvM_ReadAll and NvM_WriteAll")]
        Boolean NvMDrvModeSwitch { get; set; }

        [Description("Preprocessor switch to enable the dynamic configuration management handling by the NvM_ReadAll request.")]
        Boolean NvMDynamicConfiguration { get; set; }

        [Description("Preprocessor switch to enable job prioritization handling")]
        Boolean NvMJobPrioritization { get; set; }

        [Description("The period between successive calls to the main function in seconds.")]
        Double NvMMainFunctionPeriod { get; set; }

        [Description("Entry address of the common callback routine which shall be invoked on termination of each asynchronous multi block request")]
        String NvMMultiBlockCallback { get; set; }

        [Description("Preprocessor switch to enable/disable the polling mode in the NVRAM Manager and at the same time disable/enable the callback functions useable by lower layers")]
        Boolean NvMPollingMode { get; set; }

        [Description("Defines the number of retries to let the application copy data to or from the NvM module's mirror before postponing the current job.")]
        Int64 NvMRepeatMirrorOperations { get; set; }

        [Description("Preprocessor switch to enable the API NvM_SetRamBlockStatus.")]
        Boolean NvMSetRamBlockStatusApi { get; set; }

        [Description("Defines the number of queue entries for the immediate priority job queue. If NVM_JOB_PRIORITIZATION is switched OFF this parameter shall be out of scope.")]
        Nullable<Int64> NvMSizeImmediateJobQueue { get; set; }

        [Description("Defines the number of queue entries for the standard job queue.")]
        Int64 NvMSizeStandardJobQueue { get; set; }

        [Description("Pre-processor switch to enable / disable the API to read out the modules version information [NVM285], [NVM286].")]
        Boolean NvMVersionInfoApi { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    public partial interface INvMBlockDescriptor : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        [Description("Defines CRC data width for the NVRAM block. Default: NVM_CRC16, i.e. CRC16 will be used  if NVM_BLOCK_USE_CRC==true")]
        Nullable<EnumNvMBlockCrcType> NvMBlockCrcType { get; set; }

        [Description("Defines the header file where the owner of the NVRAM block has the declarations of the permanent RAM data block, ROM data block (if configured) and the callback function prototype for each configured callback. If no permanent RAM block, ROM block or callback functions are configured then this configuration parameter shall be ignored.")]
        String NvMBlockHeaderInclude { get; set; }

        [Description("Defines the job priority for a NVRAM block (0 = Immediate priority).")]
        Int64 NvMBlockJobPriority { get; set; }

        [Description("Defines the block management type for the NVRAM block.[NVM137]")]
        EnumNvMBlockManagementType NvMBlockManagementType { get; set; }

        [Description("Defines whether the RAM Block shall be auto validated during shutdown phase.")]
        Boolean NvMBlockUseAutoValidation { get; set; }

        [Description("Defines whether the CRC of the RAM Block shall be compared during a write job with the CRC which was calculated during the last successful read or write job.")]
        Boolean NvMBlockUseCRCCompMechanism { get; set; }

        [Description("Defines CRC usage for the NVRAM block, i.e. memory space for CRC is reserved in RAM and NV memory.")]
        Boolean NvMBlockUseCrc { get; set; }

        [Description("Defines if NvMSetRamBlockStatusApi shall be used for this block or not.")]
        Boolean NvMBlockUseSetRamBlockStatus { get; set; }

        [Description("Defines whether an explicit synchronization mechanism with a RAM mirror and callback routines for transferring data to and from NvM module's RAM mirror is used for NV block. true if synchronization mechanism is used, false otherwise.")]
        Boolean NvMBlockUseSyncMechanism { get; set; }

        [Description("Defines an initial write protection of the NV block")]
        Boolean NvMBlockWriteProt { get; set; }

        [Description("This parameter specifies whether BswM is informed about the current status of the specified block.")]
        Boolean NvMBswMBlockStatusInformation { get; set; }

        [Description("Defines CRC (re)calculation for the permanent RAM block or NVRAM blocks which are configured to use explicit synchronization mechanism.")]
        Nullable<Boolean> NvMCalcRamBlockCrc { get; set; }

        [Description("Entry address of a block specific callback routine which shall be called if no ROM data is available for initialization of the NVRAM block.")]
        String NvMInitBlockCallback { get; set; }

        [Description("Defines the maximum number of read retries.")]
        Int64 NvMMaxNumOfReadRetries { get; set; }

        [Description("Defines the maximum number of write retries for a NVRAM block with [ECUC_NvM_00061]. Regardless of configuration a consistency check (and maybe write retries) are always forced for each block which is processed by the request NvM_WriteAll and NvM_WriteBlock.")]
        Int64 NvMMaxNumOfWriteRetries { get; set; }

        [Description("Configuration parameter to perform the link between the NVM_NVRAM_BLOCK_IDENTIFIER used by the SW-Cs and the FEE_BLOCK_NUMBER expected by the memory abstraction modules. The parameter value equals the FEE_BLOCK_NUMBER or EA_BLOCK_NUMBER shifted to the right by NvMDatasetSelectionBits bits. (ref. to chapter 7.1.2.1).")]
        Int64 NvMNvBlockBaseNumber { get; set; }

        [Description("Defines the NV block data length in bytes.")]
        Int64 NvMNvBlockLength { get; set; }

        [Description("Defines the number of multiple NV blocks in a contiguous area according to the given block management type.")]
        Int64 NvMNvBlockNum { get; set; }

        [Description("Identification of a NVRAM block via a unique block identifier.")]
        Int64 NvMNvramBlockIdentifier { get; set; }

        [Description("Defines the NVRAM device ID where the NVRAM block is located.")]
        Int64 NvMNvramDeviceId { get; set; }

        [Description("Defines the start address of the RAM block data.")]
        String NvMRamBlockDataAddress { get; set; }

        [Description("Entry address of a block specific callback routine which shall be called in order to let the application copy data from the NvM module's mirror to RAM block.")]
        String NvMReadRamBlockFromNvCallback { get; set; }

        [Description("Defines whether a NVRAM block shall be treated resistant to configuration changes or not. If there is no default data available at configuration time then the application shall be responsible for providing the default initialization data. In this case the application has to use NvM_GetErrorStatus()to be able to distinguish between first initialization and corrupted data.")]
        Boolean NvMResistantToChangedSw { get; set; }

        [Description("Defines the start address of the ROM block data.")]
        String NvMRomBlockDataAddress { get; set; }

        [Description("Defines the number of multiple ROM blocks in a contiguous area according to the given block management type.")]
        Int64 NvMRomBlockNum { get; set; }

        [Description("Defines whether a NVRAM block shall be processed during NvM_ReadAll or not. This configuration parameter has only influence on those NVRAM blocks which are configured to have a permanent RAM block or which are configured to use explicit synchronization mechanism.")]
        Nullable<Boolean> NvMSelectBlockForReadAll { get; set; }

        [Description("Defines whether a NVRAM block shall be processed during NvM_WriteAll or not. This configuration parameter has only influence on those NVRAM blocks which are configured to have a permanent RAM block or which are configured to use explicit synchronization mechanism.")]
        Nullable<Boolean> NvMSelectBlockForWriteAll { get; set; }

        [Description("Entry address of the block specific callback routine which shall be invoked on termination of each asynchronous single block request [NVM113].")]
        String NvMSingleBlockCallback { get; set; }

        [Description("Defines if the Static Block ID check is enabled.")]
        Boolean NvMStaticBlockIDCheck { get; set; }

        [Description("Defines write protection after first write. The NVRAM manager sets the write protection bit after the NV block was written the first time. This means that some of the NV blocks in the NVRAM should never be erased nor be replaced with the default ROM data after first initialization. [NVM276].")]
        Boolean NvMWriteBlockOnce { get; set; }

        [Description("Entry address of a block specific callback routine which shall be called in order to let the application copy data from RAM block to NvM module's mirror.")]
        String NvMWriteRamBlockToNvCallback { get; set; }

        [Description("Defines if Write Verification is enabled.")]
        Boolean NvMWriteVerification { get; set; }

        [Description("Defines the number of bytes to compare in each step when comparing the content of a RAM Block and a block read back.")]
        Int64 NvMWriteVerificationDataSize { get; set; }

        [Description("This parameter is just a container for the parameters for EA and FEE")]
        INvMTargetBlockReference NvMTargetBlockReference { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    public partial interface INvmDemEventParameterRefs : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        [Description("Reference to the DemEventParameter which shall be issued when the hardware error has occured.")]
        String NVM_E_HARDWARE { get; set; }

        [Description("Reference to the DemEventParameter which shall be issued when the error API request integrity failed has occurred.")]
        String NVM_E_INTEGRITY_FAILED { get; set; }

        [Description("Reference to the DemEventParameter which shall be issued when the error loss of redundancy has occurred.")]
        String NVM_E_LOSS_OF_REDUNDANCY { get; set; }

        [Description("Reference to the DemEventParameter which shall be issued when the error NVRAM Managers job queue overflow has occurred.")]
        String NVM_E_QUEUE_OVERFLOW { get; set; }

        [Description("Reference to the DemEventParameter which shall be issued when the error API request failed has occurred.")]
        String NVM_E_REQ_FAILED { get; set; }

        [Description("Reference to the DemEventParameter which shall be issued when the error Write Verification failed has occurred.")]
        String NVM_E_VERIFY_FAILED { get; set; }

        [Description("Reference to the DemEventParameter which shall be issued when the error write attempt to NVRAM block with write protection has occurred.")]
        String NVM_E_WRITE_PROTECTED { get; set; }

        [Description("Reference to the DemEventParameter which shall be issued when the error Static Block ID check failed has occurred.")]
        String NVM_E_WRONG_BLOCK_ID { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    public partial interface INvMEaRef : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        [Description("reference to EaBlock")]
        String NvMNameOfEaBlock { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    public partial interface INvMFeeRef : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        [Description("reference to FeeBlock")]
        String NvMNameOfFeeBlock { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.12")]
    public partial interface INvMTargetBlockReference : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        EnumNvMTargetBlockReference ChoiceNvMTargetBlockReference { get; set; }

        Nullable<EnumNvMTargetBlockReference> NullableChoiceNvMTargetBlockReference { get; set; }

        [Description("EEPROM Abstraction")]
        IContainers<INvMEaRef> NvMEaRef { get; }

        [Description("Flash EEPROM Emulation")]
        IContainers<INvMFeeRef> NvMFeeRef { get; }
    }
}
