using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    #region MetaData

    /// <summary>
    /// Maps the NVRAM instances configured in the SW-C to the NvM module. 
    /// The references to the NvM module are defined in the referenced NVRAMMapping instance.
    /// </summary>
    public interface INVRamAllocation : IModuleContainer
    {
        #region Attributes

        /// <summary>
        /// Reference to the user specific symbolic RAM block address.
        /// </summary>
		[Description("This is the name of the linker object name where the NVRam Block will be mirrored by the Nvm.\r\nThis symbol will be resolved into the parameter NvmRamBlockDataAddress from the NvmBlockDescriptor.")]
        string RamBlockLocationSymbol { get; set; }

        /// <summary>
        /// Reference to the user specific symbolic ROM block address.
        /// </summary>
		[Description("This is the name of the linker object name where the NVRom Block will be accessed by the Nvm.\r\nThis symbol will be resolved into the parameter NvmRomBlockDataAddress from the NvmBlockDescriptor.")]
        string RomBlockLocationSymbol { get; set; }

        /// <summary>
        /// Reference to the NVRAMMapping instance to be configured.
        /// </summary>
		[Description("Reference to the NVRAMMapping instance to be configured.")]
        string SwNvRamMappingReference { get; set; }

        /// <summary>
        /// Reference to the used NvM block for storage of the NVRAMMapping information.
        /// </summary>
		[Description("Reference to the used NvM block for storage of the NVRAMMapping information.")]
        string NvmBlockRef { get; set; }
        #endregion
    }
    #endregion
}
