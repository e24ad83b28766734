/*
 * Gives one read and write surface for the four NVRAM allocation fields of a module container that
 * may implement either of two INVRamAllocation interfaces: the exported one or the internal plugin
 * one. The wrapper holds the container as given. Every getter and setter tests the container's
 * type on each call, prefers the exported interface and otherwise casts to the internal one.
 * Callers therefore need not know which of the two produced the container.
 */
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Components.RteGenerationController.ExportedTypes;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    public class NVRamAllocationWrapper
    {
        /// <summary>
        /// Set once in the constructor and never cached further, so changes made on the container
        /// directly are seen on the next property access.
        /// </summary>
        private readonly IModuleContainer wrappedContainer;

        /// <summary>
        /// Accepts any IModuleContainer without checking it. A container that implements neither
        /// interface fails only later, when a property's cast throws InvalidCastException.
        /// </summary>
        public NVRamAllocationWrapper(IModuleContainer container)
        {
            wrappedContainer = container;
        }

        public string RomBlockLocationSymbol
        {
            get
            {
                // The exported interface is tested first, so a container implementing both
                // interfaces is read and written through the exported one.
                if (wrappedContainer is ExportedTypes.INVRamAllocation)
                {
                    return ((ExportedTypes.INVRamAllocation)wrappedContainer).RomBlockLocationSymbol;
                }

                // A direct cast, not a type test: a null container casts to null here, and the
                // member access then throws NullReferenceException.
                return ((INVRamAllocation)wrappedContainer).RomBlockLocationSymbol;
            }

            set
            {
                // The setter repeats the getter's type choice, so a value written here is read
                // back through the same interface.
                if (wrappedContainer is ExportedTypes.INVRamAllocation)
                {
                    ((ExportedTypes.INVRamAllocation)wrappedContainer).RomBlockLocationSymbol = value;
                }
                else
                {
                    ((INVRamAllocation)wrappedContainer).RomBlockLocationSymbol = value;
                }
            }
        }

        /// <summary>
        /// Same exported-first dispatch as RomBlockLocationSymbol, applied to the RAM-side linker
        /// symbol.
        /// </summary>
        public string RamBlockLocationSymbol
        {
            get
            {
                if (wrappedContainer is ExportedTypes.INVRamAllocation)
                {
                    return ((ExportedTypes.INVRamAllocation)wrappedContainer).RamBlockLocationSymbol;
                }

                return ((INVRamAllocation)wrappedContainer).RamBlockLocationSymbol;
            }

            set
            {
                if (wrappedContainer is ExportedTypes.INVRamAllocation)
                {
                    ((ExportedTypes.INVRamAllocation)wrappedContainer).RamBlockLocationSymbol = value;
                }
                else
                {
                    ((INVRamAllocation)wrappedContainer).RamBlockLocationSymbol = value;
                }
            }
        }

        public string NvmBlockRef
        {
            get
            {
                if (wrappedContainer is ExportedTypes.INVRamAllocation)
                {
                    return ((ExportedTypes.INVRamAllocation)wrappedContainer).NvmBlockRef;
                }

                return ((INVRamAllocation)wrappedContainer).NvmBlockRef;
            }

            set
            {
                if (wrappedContainer is ExportedTypes.INVRamAllocation)
                {
                    ((ExportedTypes.INVRamAllocation)wrappedContainer).NvmBlockRef = value;
                }
                else
                {
                    ((INVRamAllocation)wrappedContainer).NvmBlockRef = value;
                }
            }
        }

        public string SwNvRamMappingReference
        {
            get
            {
                if (wrappedContainer is ExportedTypes.INVRamAllocation)
                {
                    return ((ExportedTypes.INVRamAllocation)wrappedContainer).SwNvRamMappingReference;
                }

                return ((INVRamAllocation)wrappedContainer).SwNvRamMappingReference;
            }

            set
            {
                if (wrappedContainer is ExportedTypes.INVRamAllocation)
                {
                    ((ExportedTypes.INVRamAllocation)wrappedContainer).SwNvRamMappingReference = value;
                }
                else
                {
                    ((INVRamAllocation)wrappedContainer).SwNvRamMappingReference = value;
                }
            }
        }
    }
}
