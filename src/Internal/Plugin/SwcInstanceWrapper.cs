/*
 * Wraps an RTE software-component-instance container and gives one API over its three interface
 * variants: the module-interface IRteSwComponentInstance, the Internal.Plugin.Autosar one and the
 * Minimal one, tested in that order by type patterns. Each member either branches on the variant
 * or acts only on the first, and for the rest does nothing, returns false, null or empty, or casts
 * to the Autosar variant. NvRam allocations are also cached in a dictionary keyed by their
 * service-need-owner reference. The constructor fills that cache from the container, and
 * AddNvRamAllocation and RemoveNvRamAllocations keep it aligned with the container, so later
 * lookups read the cache alone.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.SystemAnalysis.InstanceStructure;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    public class SwcInstanceWrapper
    {
        private readonly IModuleContainer wrappedContainer;
        /// <summary>
        /// Cache of NvRam allocations keyed by mapping reference, or by block descriptor reference
        /// when the mapping one is empty; lookups read only this, so container changes made by
        /// other code are not seen here.
        /// </summary>
        private readonly Dictionary<string, NvRamAllocationWrapper> nvRamAllocations;

        public SwcInstanceWrapper(IModuleContainer container)
        {
            wrappedContainer = container;
            nvRamAllocations = new Dictionary<string, NvRamAllocationWrapper>();

            // The cache is filled once here; an allocation with both references empty is left out,
            // and two allocations with the same reference make Dictionary.Add throw
            // ArgumentException.
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                foreach (IRteNvRamAllocation nvRamAlloc in rteSwComponentInstance.RteNvRamAllocation)
                {
                    if (!string.IsNullOrEmpty(nvRamAlloc.RteSwNvRamMappingRef)) // autosar 4
                    {
                        nvRamAllocations.Add(nvRamAlloc.RteSwNvRamMappingRef, new NvRamAllocationWrapper(nvRamAlloc));
                    }
                    else if (!string.IsNullOrEmpty(nvRamAlloc.RteSwNvBlockDescriptorRef)) // autosar 3
                    {
                        nvRamAllocations.Add(nvRamAlloc.RteSwNvBlockDescriptorRef, new NvRamAllocationWrapper(nvRamAlloc));
                    }
                }
            }
            else if (wrappedContainer is Internal.Plugin.Autosar.IRteSwComponentInstance autosarComponentInstance)
            {
                foreach (Internal.Plugin.Autosar.IRteNvRamAllocation nvRamAlloc in autosarComponentInstance.RteNvRamAllocation)
                {
                    if (!string.IsNullOrEmpty(nvRamAlloc.RteSwNvRamMappingRef)) // autosar 4
                    {
                        nvRamAllocations.Add(nvRamAlloc.RteSwNvRamMappingRef, new NvRamAllocationWrapper(nvRamAlloc));
                    }
                    else if (!string.IsNullOrEmpty(nvRamAlloc.RteSwNvBlockDescriptorRef)) // autosar 3
                    {
                        nvRamAllocations.Add(nvRamAlloc.RteSwNvBlockDescriptorRef, new NvRamAllocationWrapper(nvRamAlloc));
                    }
                }
            }
            else if (wrappedContainer is Minimal.IRteSwComponentInstance minimalSwcInstance)
            {
                // Only the mapping reference is read for the Minimal variant, so its entries
                // without one stay out of the cache.
                foreach (Minimal.IRteNvRamAllocation nvRamAlloc in minimalSwcInstance.RteNvRamAllocation)
                {
                    if (!string.IsNullOrEmpty(nvRamAlloc.RteSwNvRamMappingRef)) // autosar 4
                    {
                        nvRamAllocations.Add(nvRamAlloc.RteSwNvRamMappingRef, new NvRamAllocationWrapper(nvRamAlloc));
                    }
                }
            }
        }

        public IModuleContainer Container => wrappedContainer;

        public string Name
        {
            // Name is read and written straight through on the container, whatever its variant.
            get => wrappedContainer.GetName();
            set => wrappedContainer.SetName(value);
        }

        public string SoftwareComponentInstanceRef
        {
            get
            {
                if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
                {
                    return rteSwComponentInstance.RteSoftwareComponentInstanceRef;
                }

                if (wrappedContainer is Internal.Plugin.Autosar.IRteSwComponentInstance autosarComponentInstance)
                {
                    return autosarComponentInstance.RteSoftwareComponentInstanceRef;
                }

                if (wrappedContainer is Minimal.IRteSwComponentInstance minimalSwcInstance)
                {
                    return minimalSwcInstance.RteSoftwareComponentInstanceRef;
                }

                // Any other container type yields an empty string rather than null, and the setter
                // below ignores the value for such containers.
                return string.Empty;
            }

            set
            {
                if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
                {
                    rteSwComponentInstance.RteSoftwareComponentInstanceRef = value;
                    return;
                }

                if (wrappedContainer is Internal.Plugin.Autosar.IRteSwComponentInstance autosarComponentInstance)
                {
                    autosarComponentInstance.RteSoftwareComponentInstanceRef = value;
                    return;
                }

                if (wrappedContainer is Minimal.IRteSwComponentInstance minimalSwcInstance)
                {
                    minimalSwcInstance.RteSoftwareComponentInstanceRef = value;
                }
            }
        }

        /// <summary>
        /// Wait points are handled only on the first variant; for the others this returns false and
        /// the add, update and remove methods do nothing.
        /// </summary>
        public bool ContainsWaitPoint(string name)
        {
            return wrappedContainer is IRteSwComponentInstance rteSwComponentInstance && rteSwComponentInstance.RteWaitPoint.GetContainerByName(name) != null;
        }

        public void RemoveWaitPoints(IEnumerable<string> requiredNames)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                RteWrapper.RemoveContainerByName<IRteWaitPoint>(rteSwComponentInstance.RteWaitPoint, requiredNames);
            }
        }

        public void AddWaitPoint(string name, string rteWaitPointRef, string rteEventRef)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                // The new entry goes through the same update path, so an empty rteWaitPointRef
                // removes it again right after it is created.
                IRteWaitPoint rteWaitPoint = rteSwComponentInstance.RteWaitPoint.AddNew(name);
                UpdateWaitPoint(rteWaitPoint, rteWaitPointRef, rteEventRef);
            }
        }

        public void UpdateWaitPoint(string name, string rteWaitPointRef, string rteEventRef)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                // If the lookup returns null, the overload below does nothing.
                IRteWaitPoint rteWaitPoint = rteSwComponentInstance.RteWaitPoint.GetContainerByName(name);
                UpdateWaitPoint(rteWaitPoint, rteWaitPointRef, rteEventRef);
            }
        }

        public void UpdateWaitPoint(IRteWaitPoint rteWaitPoint, string rteWaitPointRef, string rteEventRef)
        {
            if (rteWaitPoint != null && wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                // A null or empty wait-point reference deletes the entry instead of clearing it;
                // the event reference is then ignored.
                if (string.IsNullOrEmpty(rteWaitPointRef))
                {
                    rteSwComponentInstance.RteWaitPoint.Remove(rteWaitPoint);
                }
                else
                {
                    // Each reference is written only when it differs from the stored one, so an
                    // unchanged value is not reassigned.
                    if (string.IsNullOrEmpty(rteWaitPoint.RteWaitPointRef) || !rteWaitPoint.RteWaitPointRef.Equals(rteWaitPointRef))
                    {
                        rteWaitPoint.RteWaitPointRef = rteWaitPointRef;
                    }
                    // For the event reference, stored X with incoming X skips the write, while
                    // stored X with a null incoming value writes null because Equals(null) is
                    // false; an empty stored value is always overwritten.
                    if (string.IsNullOrEmpty(rteWaitPoint.RteEventRef) || !rteWaitPoint.RteEventRef.Equals(rteEventRef))
                    {
                        rteWaitPoint.RteEventRef = rteEventRef;
                    }
                }
            }
        }

        public IEnumerable<IRteExclusiveAreaImplementation> GetExclusiveAreaImplementations()
        {
            // Stays null, not an empty sequence, for the Autosar and Minimal variants, so callers
            // must check before enumerating.
            IEnumerable<IRteExclusiveAreaImplementation> rteExclusiveAreaImplementation = null;

            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                rteExclusiveAreaImplementation = rteSwComponentInstance.RteExclusiveAreaImplementation;
            }

            return rteExclusiveAreaImplementation;
        }

        /// <summary>
        /// Unlike wait points, exclusive areas are handled for all three variants, each with its
        /// own generic element type.
        /// </summary>
        public void RemoveExclusiveAreaImplementations(IEnumerable<string> requiredNames)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                RteWrapper.RemoveContainerByName<IRteExclusiveAreaImplementation>(rteSwComponentInstance.RteExclusiveAreaImplementation, requiredNames);
                return;
            }

            if (wrappedContainer is Internal.Plugin.Autosar.IRteSwComponentInstance autosarComponentInstance)
            {
                RteWrapper.RemoveContainerByName<Internal.Plugin.Autosar.IRteExclusiveAreaImplementation>(autosarComponentInstance.RteExclusiveAreaImplementation, requiredNames);
                return;
            }

            if (wrappedContainer is Minimal.IRteSwComponentInstance minimalSwcInstance)
            {
                RteWrapper.RemoveContainerByName<Minimal.IRteExclusiveAreaImplementation>(minimalSwcInstance.RteExclusiveAreaImplementation, requiredNames);
            }
        }

        public bool ContainsExclusiveAreaImplementation(string name)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                return rteSwComponentInstance.RteExclusiveAreaImplementation.GetContainerByName(name) != null;
            }

            // Every container that is not the first variant is cast to the Autosar variant; the
            // cast throws InvalidCastException for a Minimal or other container.
            return ((Internal.Plugin.Autosar.IRteSwComponentInstance)wrappedContainer)
                   .RteExclusiveAreaImplementation.GetContainerByName(name) != null;
        }

        public void CreateOrUpdateExclusiveAreaImplementation(string name, string exclusiveAreaRef)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                // The entry is created if absent, and only a new entry gets
                // COOPERATIVE_RUNNABLE_PLACEMENT; an existing entry keeps its mechanism while its
                // area reference is always overwritten.
                IRteExclusiveAreaImplementation rteExclusiveAreaImplementation = rteSwComponentInstance.RteExclusiveAreaImplementation.GetContainerByName(name);

                if (rteExclusiveAreaImplementation == null)
                {
                    rteExclusiveAreaImplementation = rteSwComponentInstance.RteExclusiveAreaImplementation.AddNew(name);
                    rteExclusiveAreaImplementation.RteExclusiveAreaImplMechanism = EnumRteExclusiveAreaImplMechanism.COOPERATIVE_RUNNABLE_PLACEMENT;
                }

                rteExclusiveAreaImplementation.RteExclusiveAreaRef = exclusiveAreaRef;
            }
            else if (wrappedContainer is Minimal.IRteSwComponentInstance minimalSwcInstance)
            {
                // The Minimal variant has no mechanism parameter; only the reference is set.
                (minimalSwcInstance.RteExclusiveAreaImplementation.GetContainerByName(name) ?? minimalSwcInstance.RteExclusiveAreaImplementation.AddNew(name)).RteExclusiveAreaRef = exclusiveAreaRef;
            }
            else
            {
                // Remaining containers are taken to be the Autosar variant, and the explicit cast
                // throws InvalidCastException otherwise; the same create-then-set steps follow.
                Internal.Plugin.Autosar.IRteSwComponentInstance autosarComponentInstance = (Internal.Plugin.Autosar.IRteSwComponentInstance)wrappedContainer;
                Internal.Plugin.Autosar.IRteExclusiveAreaImplementation rteExclusiveAreaImplementation = autosarComponentInstance.RteExclusiveAreaImplementation.GetContainerByName(name);
                if (rteExclusiveAreaImplementation == null)
                {
                    rteExclusiveAreaImplementation = autosarComponentInstance.RteExclusiveAreaImplementation.AddNew(name);

                    rteExclusiveAreaImplementation.RteExclusiveAreaImplMechanism = Internal.Plugin.Autosar.EnumRteExclusiveAreaImplMechanism.COOPERATIVE_RUNNABLE_PLACEMENT;
                }

                rteExclusiveAreaImplementation.RteExclusiveAreaRef = exclusiveAreaRef;
            }
        }

        public void RemoveInterRunnableVariables(IEnumerable<string> requiredNames)
        {
            // An empty name list removes every inter-runnable variable, as the other removal
            // methods do.
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                RteWrapper.RemoveContainerByName<IRteInterrunableVariable>(rteSwComponentInstance.RteInterrunableVariable, requiredNames);
            }
        }

        public bool ContainsInterRunnableVariable(string name)
        {
            return wrappedContainer is IRteSwComponentInstance rteSwComponentInstance && rteSwComponentInstance.RteInterrunableVariable.GetContainerByName(name) != null;
        }

        public void AddInterRunnableVariable(string name, string interRunnableVariableRef)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                // A new entry is created without checking for an existing name, and its mechanism
                // is fixed to COMCOM_IRVIMPLMECH_SINGLEORACCESS; the update method later changes
                // only the reference.
                IRteInterrunableVariable rteInterRunnableVariable = rteSwComponentInstance.RteInterrunableVariable.AddNew(name);
                rteInterRunnableVariable.InterRunnableVariableRef = interRunnableVariableRef;
                rteInterRunnableVariable.IrvImplMechanism = EnumIrvImplMechanism.COMCOM_IRVIMPLMECH_SINGLEORACCESS;
            }
        }

        public void UpdateInterRunnableVariable(string name, string interRunnableVariableRef)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                // The name must already exist: a null lookup result is dereferenced on the next
                // line and throws NullReferenceException.
                IRteInterrunableVariable rteInterRunnableVariable = rteSwComponentInstance.RteInterrunableVariable.GetContainerByName(name);
                rteInterRunnableVariable.InterRunnableVariableRef = interRunnableVariableRef;
            }
        }

        /// <summary>
        /// Works in two steps: container entries whose owner reference is not in requiredRefs are
        /// removed, then the cache keys are pruned the same way. Any container other than the first
        /// variant is cast to the Autosar variant, so a Minimal one throws InvalidCastException.
        /// Example: cache keys A and B with requiredRefs {A} leave only A.
        /// </summary>
        public void RemoveNvRamAllocations(IEnumerable<string> requiredRefs)
        {
            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                // GetServiceNeedOwnerRef uses the constructor's mapping-then-descriptor
                // preference, so this predicate tests the same reference that keys the cache.
                RteWrapper.RemoveContainer(rteSwComponentInstance.RteNvRamAllocation, allocation => !requiredRefs.Contains(GetServiceNeedOwnerRef(allocation)));
            }
            else
            {
                Internal.Plugin.Autosar.IRteSwComponentInstance autosarComponentInstance = (Internal.Plugin.Autosar.IRteSwComponentInstance)wrappedContainer;
                RteWrapper.RemoveContainer(autosarComponentInstance.RteNvRamAllocation, allocation => !requiredRefs.Contains(GetServiceNeedOwnerRef(allocation)));
            }

            // Keys are copied into a list first because removing from the dictionary while
            // enumerating its Keys would throw InvalidOperationException.
            foreach (string reference in new List<string>(nvRamAllocations.Keys))
            {
                if (!requiredRefs.Contains(reference))
                {
                    nvRamAllocations.Remove(reference);
                }
            }
        }

        /// <summary>
        /// Exposes the dictionary's live Values collection, so it reflects later adds and removals,
        /// and enumerating it while one happens throws.
        /// </summary>
        public IEnumerable<NvRamAllocationWrapper> NvRamAllocations => nvRamAllocations.Values;

        public bool ContainsNvRamAllocation(string reference)
        {
            return nvRamAllocations.ContainsKey(reference);
        }

        public bool TryGetNvRamAllocation(string reference, out NvRamAllocationWrapper nvRamAllocation)
        {
            return nvRamAllocations.TryGetValue(reference, out nvRamAllocation);
        }

        public NvRamAllocationWrapper AddNvRamAllocation(string name, string serviceNeedOwner, ComponentInstance componentInstance)
        {
            // The owner reference goes into the block descriptor field for an NvBlock component
            // type and into the mapping field otherwise; either way it is the cache key, matching
            // how the constructor reads the allocation back.
            bool isNvBlockComponent = componentInstance.Type is INvBlockSwComponentType;

            if (wrappedContainer is IRteSwComponentInstance rteSwComponentInstance)
            {
                IRteNvRamAllocation nvRamAllocation = rteSwComponentInstance.RteNvRamAllocation.AddNew(name);
                if (isNvBlockComponent)
                {
                    nvRamAllocation.RteSwNvBlockDescriptorRef = serviceNeedOwner;
                }
                else
                {
                    nvRamAllocation.RteSwNvRamMappingRef = serviceNeedOwner;
                }
                NvRamAllocationWrapper nvRamAllocationWrapper = new NvRamAllocationWrapper(nvRamAllocation);
                // Dictionary.Add throws ArgumentException when the reference is already cached; by
                // then AddNew has already created the container entry.
                nvRamAllocations.Add(serviceNeedOwner, nvRamAllocationWrapper);

                return nvRamAllocationWrapper;
            }

            // Any container other than the first variant is treated as the Autosar variant, so a
            // Minimal container makes this cast throw InvalidCastException.
            Internal.Plugin.Autosar.IRteSwComponentInstance autosarComponentInstance = (Internal.Plugin.Autosar.IRteSwComponentInstance)wrappedContainer;
            Internal.Plugin.Autosar.IRteNvRamAllocation autosarNvRamAllocation = autosarComponentInstance.RteNvRamAllocation.AddNew(name);
            if (isNvBlockComponent)
            {
                autosarNvRamAllocation.RteSwNvBlockDescriptorRef = serviceNeedOwner;
            }
            else
            {
                autosarNvRamAllocation.RteSwNvRamMappingRef = serviceNeedOwner;
            }
            NvRamAllocationWrapper autosarNvRamAllocationWrapper = new NvRamAllocationWrapper(autosarNvRamAllocation);
            nvRamAllocations.Add(serviceNeedOwner, autosarNvRamAllocationWrapper);

            return autosarNvRamAllocationWrapper;
        }

        /// <summary>
        /// Returns the mapping reference, falling back to the block descriptor reference when the
        /// mapping one is null or empty; for example, an empty mapping and descriptor D give D.
        /// </summary>
        private static string GetServiceNeedOwnerRef(IRteNvRamAllocation allocation)
        {
            string serviceNeedOwnerRef = allocation.RteSwNvRamMappingRef;
            if (string.IsNullOrEmpty(serviceNeedOwnerRef))
            {
                serviceNeedOwnerRef = allocation.RteSwNvBlockDescriptorRef;
            }
            return serviceNeedOwnerRef;
        }

        /// <summary>
        /// Applies the same rule to the Autosar allocation type, for the second branch of
        /// RemoveNvRamAllocations.
        /// </summary>
        private static string GetServiceNeedOwnerRef(Internal.Plugin.Autosar.IRteNvRamAllocation allocation)
        {
            string serviceNeedOwnerRef = allocation.RteSwNvRamMappingRef;
            if (string.IsNullOrEmpty(serviceNeedOwnerRef))
            {
                serviceNeedOwnerRef = allocation.RteSwNvBlockDescriptorRef;
            }
            return serviceNeedOwnerRef;
        }
    }
}
