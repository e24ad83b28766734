/*
 * Exposes five NVRAM allocation settings of a module container as plain string properties,
 * whichever of two allocation interfaces the container implements. Every getter and setter first
 * tries the interface from BSWPluginBase.ModuleInterfaces with an as-cast and, only when that
 * fails, casts directly to Autosar.IRteNvRamAllocation. A container implementing both is always
 * served through the first. Nothing is cached: the type test repeats on each access and the
 * wrapper holds only the container reference, so every read and write goes straight to the
 * container.
 */
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    /// <summary>
    /// class to handle different RteNvRamAllocation interfaces
    /// </summary>
    public class NvRamAllocationWrapper
    {
        /// <summary>
        /// Assigned once in the constructor without a null check; every property dispatches on its
        /// runtime type.
        /// </summary>
        private readonly IModuleContainer wrappedContainer;

        public NvRamAllocationWrapper(IModuleContainer container)
        {
            this.wrappedContainer = container;    
        }

        /// <summary>
        /// Gets the wrapped container.
        /// </summary>
        /// <value>The wrapped container.</value>
        internal IModuleContainer WrappedContainer
        {
            // Hands out the same instance given to the constructor.
            get { return this.wrappedContainer; }
        }
        
        /// <summary>
        ///  gets or sets the RteNvmRomBlockLocationSymbol 
        /// </summary>
        public string RomBlockLocationSymbol
        {
            // Returns RteNvmRomBlockLocationSymbol from whichever interface matches first.
            get 
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    return rteNvRamAllocationOld.RteNvmRomBlockLocationSymbol;
                }

                // A direct cast, so a container implementing neither interface throws
                // InvalidCastException here; a null container passes the cast and throws
                // NullReferenceException on the member access.
                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                return rteNvRamAllocationNew.RteNvmRomBlockLocationSymbol;

            }
            set 
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    rteNvRamAllocationOld.RteNvmRomBlockLocationSymbol = value;
                    // Returning here keeps the value from also going through the second cast,
                    // which would throw for a container that implements only the first interface.
                    return;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                rteNvRamAllocationNew.RteNvmRomBlockLocationSymbol = value;
            }
        }


        /// <summary>
        /// Gets or sets the RteNvmRamBlockLocationSymbol
        /// </summary>
        public string RamBlockLocationSymbol
        {
            // Same two-step dispatch as RomBlockLocationSymbol, reading
            // RteNvmRamBlockLocationSymbol.
            get
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    return rteNvRamAllocationOld.RteNvmRamBlockLocationSymbol;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                return rteNvRamAllocationNew.RteNvmRamBlockLocationSymbol;

            }
            // Writes RteNvmRamBlockLocationSymbol on the first matching interface only.
            set
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    rteNvRamAllocationOld.RteNvmRamBlockLocationSymbol = value;
                    return;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                rteNvRamAllocationNew.RteNvmRamBlockLocationSymbol = value;
            }
        }

        /// <summary>
        /// Gets or sets the RteNvmBlockRef
        /// </summary>
        public string NvmBlockRef
        {
            // Reads RteNvmBlockRef; the wrapper's property name drops the Rte prefix and the
            // member name otherwise matches.
            get
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    return rteNvRamAllocationOld.RteNvmBlockRef;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                return rteNvRamAllocationNew.RteNvmBlockRef;

            }
            // The early return below keeps each call to a single write.
            set
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    rteNvRamAllocationOld.RteNvmBlockRef = value;
                    return;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                rteNvRamAllocationNew.RteNvmBlockRef = value;
            }
        }

        /// <summary>
        /// Gets or sets the RteSwNvRamMappingRef
        /// </summary>
        public string SwNvRamMappingReference
        {
            // The property name differs from the backing member: SwNvRamMappingReference reads
            // RteSwNvRamMappingRef.
            get
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    return rteNvRamAllocationOld.RteSwNvRamMappingRef;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                return rteNvRamAllocationNew.RteSwNvRamMappingRef;

            }
            // Writes RteSwNvRamMappingRef through the first interface when present, otherwise
            // through the Autosar one.
            set
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    rteNvRamAllocationOld.RteSwNvRamMappingRef = value;
                    return;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                rteNvRamAllocationNew.RteSwNvRamMappingRef = value;
            }
        }

        /// <summary>
        /// Gets or sets the RteSwNvBlockDescriptorRef
        /// </summary>
        public string SwNvBlockDescriptorReference
        {
            // Reads RteSwNvBlockDescriptorRef with the same dispatch and the same exceptions for a
            // container of neither type.
            get
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    return rteNvRamAllocationOld.RteSwNvBlockDescriptorRef;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                return rteNvRamAllocationNew.RteSwNvBlockDescriptorRef;

            }
            // For a container of neither type the cast throws before anything is stored, so a
            // failed set leaves the container unchanged.
            set
            {
                var rteNvRamAllocationOld = this.wrappedContainer as IRteNvRamAllocation; // old interface
                if (rteNvRamAllocationOld != null)
                {
                    rteNvRamAllocationOld.RteSwNvBlockDescriptorRef = value;
                    return;
                }

                var rteNvRamAllocationNew = (Autosar.IRteNvRamAllocation)this.wrappedContainer; // new pre-compiled interface
                rteNvRamAllocationNew.RteSwNvBlockDescriptorRef = value;
            }
        }
    }
}
