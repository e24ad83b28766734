namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper
{
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// <see cref="ElementWrapperBase"/> for <see cref="IRteNvRamAllocation"/>.
    /// </summary>
    public class NvMMappingWrapper : ElementWrapperBase<IRteNvRamAllocation>
    {
        private readonly Dictionary<string, string> nvmBlocksDictionary = new Dictionary<string, string>();
        private string softwareComponentPath;

        /// <summary>
        /// Creates a new <see cref="NvMMappingWrapper"/>.
        /// </summary>
        /// <param name="nvRamAllocation"> Corresponding <see cref="IRteNvRamAllocation"/>. </param>
        public NvMMappingWrapper(IRteNvRamAllocation nvRamAllocation)
        {
            this.Element = nvRamAllocation;
            // The empty entry gives the block list a blank choice. It is added first, so a
            // possible block with an empty path would make Add throw on the duplicate key, as
            // would two identical block paths.
            this.nvmBlocksDictionary.Add(string.Empty, string.Empty); /* Empty nv mapping is also valid, for example for simulation */
            foreach (string path in RteConfigurationViewModel.GetPossibleNvBlocks()) /* Prepare all possible nv mapping choices */
            {
                this.nvmBlocksDictionary.Add(path, RteConfigurationViewModel.GetShortNameFromArPath(path));
            }
        }

        /// <summary>
        /// Gets the Name of the software component.
        /// </summary>
        public string SoftwareComponent => RteConfigurationViewModel.GetShortNameFromArPath(this.SoftwareComponentPath);

        /// <summary>
        /// Gets or sets the path of the software component.
        /// </summary>
        public string SoftwareComponentPath
        {
            get => this.softwareComponentPath;
            set
            {
                this.softwareComponentPath = value;
                this.OnPropertyChanged(nameof(this.SoftwareComponentPath));
                // SoftwareComponent is derived from the path, so it has to be notified as well for
                // the view to refresh.
                this.OnPropertyChanged(nameof(this.SoftwareComponent));
            }
        }

        /// <summary>
        /// Gets the name of the service need.
        /// </summary>
        public string ServiceNeed => RteConfigurationViewModel.GetShortNameFromArPath(this.ServiceNeedPath);

        /// <summary>
        /// Gets the path of the service need.
        /// </summary>
        public string ServiceNeedPath => this.Element.RteSwNvRamMappingRef;

        /// <summary>
        /// Gets or sets the nv ram block of the service need.
        /// </summary>
        public string NvmBlock
        {
            // An unset reference yields null instead of passing null to the short name conversion.
            get => this.Element.RteNvmBlockRef != null ?
                RteConfigurationViewModel.GetShortNameFromArPath(this.Element.RteNvmBlockRef) : null;
            set
            {
                // The setter receives a short name, so the path is found by matching dictionary
                // values. If several paths share that short name, the last match wins. If none
                // matches, RteNvmBlockRef keeps its old path while the notifications still fire.
                foreach (KeyValuePair<string, string> keyValuePair in this.nvmBlocksDictionary.Where(keyValuePair => keyValuePair.Value.Equals(value)))
                {
                    this.Element.RteNvmBlockRef = keyValuePair.Key;
                }

                this.OnPropertyChanged(nameof(this.NvmBlock));
                this.OnPropertyChanged(nameof(this.NvmBlockPath));

                // The early return leaves RomBlock and RamBlock unchanged, so they keep the
                // symbols of the previously selected block when no memory manager configuration is
                // available.
                if (RteConfigurationViewModel.NvmWrapper is null) return;
                {
                    // The descriptor is looked up by the short name the getter derives from the
                    // stored path, so the ROM and RAM symbols follow the block actually stored,
                    // not the raw value passed in.
                    var blockDescriptor = RteConfigurationViewModel.NvmWrapper.NvMBlockDescriptor.GetContainerByName(this.NvmBlock);
                    if (blockDescriptor != null)
                    {
                        this.RomBlock = blockDescriptor.NvMRomBlockDataAddress;
                        this.RamBlock = blockDescriptor.NvMRamBlockDataAddress;
                    }
                    else
                    {
                        // With no matching descriptor, both symbols are cleared so they cannot
                        // point into a block that is no longer mapped.
                        this.RomBlock = null;
                        this.RamBlock = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the path of the nv ram block of the service need.
        /// </summary>
        public string NvmBlockPath => this.Element.RteNvmBlockRef;

        /// <summary>
        /// Gets all nv ram blocks of the project.
        /// </summary>
        public IEnumerable<string> NvmBlocks => this.nvmBlocksDictionary.Values;

        /// <summary>
        /// Gets or sets the rom block of the service need.
        /// </summary>
        public string RomBlock
        {
            get => this.Element.RteNvmRomBlockLocationSymbol;
            private set
            {
                this.Element.RteNvmRomBlockLocationSymbol = value;
                this.OnPropertyChanged(nameof(this.RomBlock));
            }
        }

        /// <summary>
        /// Gets or sets the ram block of the service need.
        /// </summary>
        public string RamBlock
        {
            get => this.Element.RteNvmRamBlockLocationSymbol;
            private set
            {
                this.Element.RteNvmRamBlockLocationSymbol = value;
                this.OnPropertyChanged(nameof(this.RamBlock));
            }
        }
    }
}
