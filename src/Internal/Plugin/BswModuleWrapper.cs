/*
 * Puts one module-instance configuration container behind a single API, whichever of three
 * interface families it belongs to: the unprefixed one, Autosar or Minimal. Each member tests the
 * wrapped container with is patterns in a fixed order and forwards the call to the first family
 * that matches. A container of no family yields string.Empty, false, null or no change.
 * CreateBswModuleWrapper adds a new instance to an RTE module and wraps it. The connection members
 * come in pairs: a Remove method hands a predicate over a required reference set to RteWrapper,
 * and a CreateOrUpdate method finds or adds one entry and writes its reference; those pairs cover
 * only the unprefixed and Autosar families.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
#pragma warning disable SA1300 // Element should begin with upper-case letter
    /// <summary>
    /// The only state is the container reference, so two wrappers over the same container read and
    /// change the same configuration data.
    /// </summary>
    public class BswModuleWrapper
#pragma warning restore SA1300 // Element should begin with upper-case letter
    {
        /// <summary>
        /// Set once in the constructor, which does not check for null. With a null container Name
        /// throws NullReferenceException, while the type-tested members fall to their defaults
        /// because null never matches an is pattern.
        /// </summary>
        private readonly IModuleContainer wrappedContainer;

        public BswModuleWrapper(IModuleContainer container)
        {
            this.wrappedContainer = container;
        }

        /// <summary>
        /// Returns null when wrappedModule implements none of the three IRte interfaces, including
        /// when it is null, so callers must check the result. The tests run unprefixed, then
        /// Autosar, then Minimal, so a module implementing several interfaces is handled as the
        /// first match.
        /// </summary>
        internal static BswModuleWrapper CreateBswModuleWrapper(IModule wrappedModule, string name)
        {
            IModuleContainer moduleContainer;
            if (wrappedModule is IRte iRte)
            {
                // AddNew runs on every call that reaches this branch, so each successful call adds
                // another instance named name to the module's instance collection, and the wrapper
                // points at that new entry.
                moduleContainer = iRte.RteBswModuleInstance
                                      .AddNew(name);
            }
            else if (wrappedModule is Autosar.IRte autosarRte)
            {
                moduleContainer = autosarRte.RteBswModuleInstance
                                            .AddNew(name);
            }
            else if (wrappedModule is Minimal.IRte minimalRte)
            {
                moduleContainer = minimalRte.RteBswModuleInstance
                                            .AddNew(name);
            }
            else
            {
                return null;
            }

            return new BswModuleWrapper(moduleContainer);
        }

        /// <summary>
        /// Gives callers the raw container for members this class does not mirror.
        /// </summary>
        public IModuleContainer Container => this.wrappedContainer;

        /// <summary>
        /// Works for every container because it uses the container's own GetName and SetName rather
        /// than a family-specific member.
        /// </summary>
        public string Name
        {
            get => this.wrappedContainer.GetName();
            set => this.wrappedContainer.SetName(value);
        }

        public string ModuleConfigurationRef
        {
            get
            {
                // For a container of no known family the getter gives string.Empty rather than
                // null. An empty result therefore cannot tell an unset reference from an
                // unsupported container.
                if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
                {
                    return iRteBswModuleInstance.RteBswModuleConfigurationRef;
                }

                if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
                {
                    return autosarRteBswModuleInstance.RteBswModuleConfigurationRef;
                }

                if (this.wrappedContainer is Minimal.IRteBswModuleInstance minimalRteBswModuleInstance)
                {
                    return minimalRteBswModuleInstance.RteBswModuleConfigurationRef;
                }

                return string.Empty;
            }

            // For an unsupported container the setter does nothing and raises nothing, so reading
            // the property back can still give string.Empty.
            set
            {
                if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
                {
                    iRteBswModuleInstance.RteBswModuleConfigurationRef = value;
                }
                else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
                {
                    autosarRteBswModuleInstance.RteBswModuleConfigurationRef = value;
                }
                else if (this.wrappedContainer is Minimal.IRteBswModuleInstance minimalRteBswModuleInstance)
                {
                    minimalRteBswModuleInstance.RteBswModuleConfigurationRef = value;
                }
            }
        }

        /// <summary>
        /// Same three-way dispatch and the same fallbacks as ModuleConfigurationRef, but for the
        /// implementation reference.
        /// </summary>
        public string ImplementationRef
        {
            get
            {
                if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
                {
                    return iRteBswModuleInstance.RteBswImplementationRef;
                }

                if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
                {
                    return autosarRteBswModuleInstance.RteBswImplementationRef;
                }

                if (this.wrappedContainer is Minimal.IRteBswModuleInstance minimalRteBswModuleInstance)
                {
                    return minimalRteBswModuleInstance.RteBswImplementationRef;
                }

                return string.Empty;
            }

            set
            {
                if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
                {
                    iRteBswModuleInstance.RteBswImplementationRef = value;
                }
                else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
                {
                    autosarRteBswModuleInstance.RteBswImplementationRef = value;
                }
                else if (this.wrappedContainer is Minimal.IRteBswModuleInstance minimalRteBswModuleInstance)
                {
                    minimalRteBswModuleInstance.RteBswImplementationRef = value;
                }
            }
        }

        /// <summary>
        /// Only the unprefixed family is checked. An Autosar or Minimal container gives null, not
        /// an empty sequence, so code that iterates the result must guard against null.
        /// </summary>
        public IEnumerable<IRteBswExclusiveAreaImpl> GetExclusiveAreaImplementations()
        {
            IEnumerable<IRteBswExclusiveAreaImpl> retValue = null;
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                retValue = iRteBswModuleInstance.RteBswExclusiveAreaImpl;
            }

            return retValue;
        }

        public void RemoveExclusiveAreaImplementations(IEnumerable<string> requiredNames)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                // RteWrapper.RemoveContainerByName decides from requiredNames which entries go.
                // Unlike the connection removers, this method handles all three families.
                RteWrapper.RemoveContainerByName(iRteBswModuleInstance.RteBswExclusiveAreaImpl, requiredNames);
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                RteWrapper.RemoveContainerByName(autosarRteBswModuleInstance.RteBswExclusiveAreaImpl, requiredNames);
            }
            else if (this.wrappedContainer is Minimal.IRteBswModuleInstance minimalRteBswModuleInstance)
            {
                RteWrapper.RemoveContainerByName(minimalRteBswModuleInstance.RteBswExclusiveAreaImpl, requiredNames);
            }
        }

        /// <summary>
        /// The lookup compares container names only; the exclusive-area reference stored in an
        /// entry is never compared. Unsupported containers report false.
        /// </summary>
        public bool ContainsExclusiveAreaImplementation(string name)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                return iRteBswModuleInstance.RteBswExclusiveAreaImpl.GetContainerByName(name) != null;
            }

            if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                return autosarRteBswModuleInstance.RteBswExclusiveAreaImpl.GetContainerByName(name) != null;
            }

            if (this.wrappedContainer is Minimal.IRteBswModuleInstance minimalRteBswModuleInstance)
            {
                return minimalRteBswModuleInstance.RteBswExclusiveAreaImpl.GetContainerByName(name) != null;
            }

            return false;
        }

        public void CreateOrUpdateExclusiveAreaImplementation(string name, string exclusiveAreaRef)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                // An existing entry keeps whatever mechanism it already has. Only a newly added
                // entry gets OS_INTERRUPT_BLOCKING, and it gets it before the reference is
                // written.
                IRteBswExclusiveAreaImpl exAreaImplementation = iRteBswModuleInstance.RteBswExclusiveAreaImpl.GetContainerByName(name);
                if (exAreaImplementation == null)
                {
                    exAreaImplementation = iRteBswModuleInstance.RteBswExclusiveAreaImpl.AddNew(name);
                    exAreaImplementation.RteExclusiveAreaImplMechanism = EnumRteExclusiveAreaImplMechanism.OS_INTERRUPT_BLOCKING;
                }

                // The reference is written on both paths. A second call with the same name and a
                // different reference points the same entry at the new target instead of adding
                // another entry.
                exAreaImplementation.RteBswExclusiveAreaRef = exclusiveAreaRef;
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                Autosar.IRteBswExclusiveAreaImpl exAreaImplementation = autosarRteBswModuleInstance.RteBswExclusiveAreaImpl.GetContainerByName(name);
                if (exAreaImplementation == null)
                {
                    exAreaImplementation = autosarRteBswModuleInstance.RteBswExclusiveAreaImpl.AddNew(name);
                    exAreaImplementation.RteExclusiveAreaImplMechanism = Autosar.EnumRteExclusiveAreaImplMechanism.OS_INTERRUPT_BLOCKING;
                }

                exAreaImplementation.RteBswExclusiveAreaRef = exclusiveAreaRef;
            }
            else if (this.wrappedContainer is Minimal.IRteBswModuleInstance minimalRteBswModuleInstance)
            {
                Minimal.IRteBswExclusiveAreaImpl exAreaImplementation = minimalRteBswModuleInstance.RteBswExclusiveAreaImpl.GetContainerByName(name);
                if (exAreaImplementation == null)
                {
                    // The Minimal entry gets no mechanism assignment, only its name and reference.
                    exAreaImplementation = minimalRteBswModuleInstance.RteBswExclusiveAreaImpl.AddNew(name);
                }

                exAreaImplementation.RteBswExclusiveAreaRef = exclusiveAreaRef;
            }
        }

        public void RemoveClientServerConnections(IEnumerable<string> requiredRefs)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                // The predicate is true for each connection whose entry reference is missing from
                // requiredRefs. requiredRefs is enumerated again for every connection tested, so a
                // lazily computed sequence is recomputed each time. A connection with a null
                // reference matches unless requiredRefs contains null.
                RteWrapper.RemoveContainer(
                    iRteBswModuleInstance.RteBswRequiredClientServerConnection,
                    connection => !requiredRefs.Contains(connection.RteBswRequiredClientServerEntryRef));
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                // A Minimal container matches neither branch, so none of its connections are
                // passed to RemoveContainer.
                RteWrapper.RemoveContainer(
                    autosarRteBswModuleInstance.RteBswRequiredClientServerConnection,
                    connection => !requiredRefs.Contains(connection.RteBswRequiredClientServerEntryRef));
            }
        }

        /// <summary>
        /// Reuses a connection found by name first, or else one whose required client/server entry
        /// reference equals clientEntryRef. A reused connection is renamed to name, so a later call
        /// with the same name finds it directly. The Minimal variant is not handled, so a call on
        /// it changes nothing.
        /// </summary>
        public void CreateOrUpdateClientServerConnection(string name, string clientEntryRef)
        {
            // The two lookups are joined by ??: first by name, then the first connection whose
            // reference is not blank and equals clientEntryRef by ordinal, case-sensitive
            // comparison. Example: given one connection Old referencing X, a call with (New, X)
            // misses by name, finds Old by reference, renames it New and keeps X. Blank references
            // are skipped, so a blank clientEntryRef can never match by reference and only the
            // name can find an entry.
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                IRteBswRequiredClientServerConnection connection =
                    iRteBswModuleInstance.RteBswRequiredClientServerConnection.GetContainerByName(name) ??
                    iRteBswModuleInstance.RteBswRequiredClientServerConnection.FirstOrDefault(
                        c => !string.IsNullOrWhiteSpace(c.RteBswRequiredClientServerEntryRef) &&
                             c.RteBswRequiredClientServerEntryRef.Equals(clientEntryRef));
                if (connection == null)
                {
                    connection = iRteBswModuleInstance.RteBswRequiredClientServerConnection.AddNew(name);
                }
                else
                {
                    // The rename matters when the match came from the reference search; when the
                    // match came by name it sets the same name again.
                    connection.SetName(name);
                }

                // Written on every path, so a connection found by name that points elsewhere is
                // moved to clientEntryRef.
                connection.RteBswRequiredClientServerEntryRef = clientEntryRef;
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                // The same two-step lookup and rename for the Autosar family, with its own
                // connection type.
                Autosar.IRteBswRequiredClientServerConnection connection =
                    autosarRteBswModuleInstance.RteBswRequiredClientServerConnection.GetContainerByName(name) ??
                    autosarRteBswModuleInstance.RteBswRequiredClientServerConnection.FirstOrDefault(
                        c => !string.IsNullOrWhiteSpace(c.RteBswRequiredClientServerEntryRef) &&
                             c.RteBswRequiredClientServerEntryRef.Equals(clientEntryRef));
                if (connection == null)
                {
                    connection = autosarRteBswModuleInstance.RteBswRequiredClientServerConnection.AddNew(name);
                }
                else
                {
                    connection.SetName(name);
                }

                connection.RteBswRequiredClientServerEntryRef = clientEntryRef;
            }
        }

        /// <summary>
        /// Keyed on the mode group reference. The predicate rules match
        /// RemoveClientServerConnections: null references and per-connection enumeration of
        /// requiredRefs. A Minimal container is left untouched.
        /// </summary>
        public void RemoveModeGroupConnections(IEnumerable<string> requiredRefs)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                RteWrapper.RemoveContainer(
                    iRteBswModuleInstance.RteBswRequiredModeGroupConnection,
                    connection => !requiredRefs.Contains(connection.RteBswRequiredModeGroupRef));
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                RteWrapper.RemoveContainer(
                    autosarRteBswModuleInstance.RteBswRequiredModeGroupConnection,
                    connection => !requiredRefs.Contains(connection.RteBswRequiredModeGroupRef));
            }
        }

        /// <summary>
        /// Keyed on the trigger reference, with the same predicate rules as the other connection
        /// removers. A Minimal container matches neither branch.
        /// </summary>
        public void RemoveTriggerConnections(IEnumerable<string> requiredRefs)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                RteWrapper.RemoveContainer(
                    iRteBswModuleInstance.RteBswRequiredTriggerConnection,
                    connection => !requiredRefs.Contains(connection.RteBswRequiredTriggerRef));
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                RteWrapper.RemoveContainer(
                    autosarRteBswModuleInstance.RteBswRequiredTriggerConnection,
                    connection => !requiredRefs.Contains(connection.RteBswRequiredTriggerRef));
            }
        }

        /// <summary>
        /// Uses the same scheme as CreateOrUpdateClientServerConnection (find by name, then by
        /// reference, else add), keyed on the mode group reference. A Minimal container falls
        /// through both branches and nothing changes.
        /// </summary>
        public void CreateOrUpdateModeGroupConnection(string name, string modeRcvEntryRef)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                // FirstOrDefault takes the first match in collection order. Given A and B both
                // referencing M1, a call with (C, M1) renames A to C and leaves B as it was.
                IRteBswRequiredModeGroupConnection connection =
                    iRteBswModuleInstance.RteBswRequiredModeGroupConnection.GetContainerByName(name) ??
                    iRteBswModuleInstance.RteBswRequiredModeGroupConnection.FirstOrDefault(
                        c => !string.IsNullOrWhiteSpace(c.RteBswRequiredModeGroupRef) &&
                             c.RteBswRequiredModeGroupRef.Equals(modeRcvEntryRef));
                if (connection == null)
                {
                    connection = iRteBswModuleInstance.RteBswRequiredModeGroupConnection.AddNew(name);
                }
                else
                {
                    connection.SetName(name);
                }

                // Written last, so a new connection and a reused one both end up pointing at
                // modeRcvEntryRef.
                connection.RteBswRequiredModeGroupRef = modeRcvEntryRef;
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                Autosar.IRteBswRequiredModeGroupConnection connection =
                    autosarRteBswModuleInstance.RteBswRequiredModeGroupConnection.GetContainerByName(name) ??
                    autosarRteBswModuleInstance.RteBswRequiredModeGroupConnection.FirstOrDefault(
                        c => !string.IsNullOrWhiteSpace(c.RteBswRequiredModeGroupRef) &&
                             c.RteBswRequiredModeGroupRef.Equals(modeRcvEntryRef));
                if (connection == null)
                {
                    connection = autosarRteBswModuleInstance.RteBswRequiredModeGroupConnection.AddNew(name);
                }
                else
                {
                    connection.SetName(name);
                }

                connection.RteBswRequiredModeGroupRef = modeRcvEntryRef;
            }
        }

        /// <summary>
        /// Keyed on the trigger reference, with the same lookup, rename and add order as the mode
        /// group method. Only the unprefixed and Autosar families are handled.
        /// </summary>
        public void CreateOrUpdateTriggerConnection(string name, string triggerRcvEntryRef)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                // If name is already used by one connection and triggerRcvEntryRef by another, the
                // name match wins. The other connection stays as it is, so two connections can
                // then hold the same reference.
                IRteBswRequiredTriggerConnection connection =
                    iRteBswModuleInstance.RteBswRequiredTriggerConnection.GetContainerByName(name) ??
                    iRteBswModuleInstance.RteBswRequiredTriggerConnection.FirstOrDefault(
                        c => !string.IsNullOrWhiteSpace(c.RteBswRequiredTriggerRef) &&
                             c.RteBswRequiredTriggerRef.Equals(triggerRcvEntryRef));
                if (connection == null)
                {
                    connection = iRteBswModuleInstance.RteBswRequiredTriggerConnection.AddNew(name);
                }
                else
                {
                    connection.SetName(name);
                }

                // Written after the find-or-add step, so both paths store triggerRcvEntryRef.
                connection.RteBswRequiredTriggerRef = triggerRcvEntryRef;
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                Autosar.IRteBswRequiredTriggerConnection connection =
                    autosarRteBswModuleInstance.RteBswRequiredTriggerConnection.GetContainerByName(name) ??
                    autosarRteBswModuleInstance.RteBswRequiredTriggerConnection.FirstOrDefault(
                        c => !string.IsNullOrWhiteSpace(c.RteBswRequiredTriggerRef) &&
                             c.RteBswRequiredTriggerRef.Equals(triggerRcvEntryRef));
                if (connection == null)
                {
                    connection = autosarRteBswModuleInstance.RteBswRequiredTriggerConnection.AddNew(name);
                }
                else
                {
                    connection.SetName(name);
                }

                connection.RteBswRequiredTriggerRef = triggerRcvEntryRef;
            }
        }

        /// <summary>
        /// The key here is the variable data prototype reference. The predicate rules match the
        /// other removers, and a Minimal container is not touched.
        /// </summary>
        public void RemoveSenderReceiverConnections(IEnumerable<string> requiredRefs)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                RteWrapper.RemoveContainer(
                    iRteBswModuleInstance.RteBswRequiredSenderReceiverConnection,
                    connection => !requiredRefs.Contains(connection.RteBswRequiredVariableDataPrototypeRef));
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                RteWrapper.RemoveContainer(
                    autosarRteBswModuleInstance.RteBswRequiredSenderReceiverConnection,
                    connection => !requiredRefs.Contains(connection.RteBswRequiredVariableDataPrototypeRef));
            }
        }

        /// <summary>
        /// Despite the parameter name receiverEntryRef, the value is compared with and stored in
        /// the variable data prototype reference. A Minimal container matches neither branch.
        /// </summary>
        public void CreateOrUpdateSenderReceiverConnection(string name, string receiverEntryRef)
        {
            if (this.wrappedContainer is IRteBswModuleInstance iRteBswModuleInstance)
            {
                // A blank stored reference never matches in the second lookup, so entries whose
                // reference is still blank can only be reused when their name matches.
                IRteBswRequiredSenderReceiverConnection connection =
                    iRteBswModuleInstance.RteBswRequiredSenderReceiverConnection.GetContainerByName(name) ??
                    iRteBswModuleInstance.RteBswRequiredSenderReceiverConnection.FirstOrDefault(
                        c => !string.IsNullOrWhiteSpace(c.RteBswRequiredVariableDataPrototypeRef) &&
                             c.RteBswRequiredVariableDataPrototypeRef.Equals(receiverEntryRef));
                if (connection == null)
                {
                    connection = iRteBswModuleInstance.RteBswRequiredSenderReceiverConnection.AddNew(name);
                }
                else
                {
                    connection.SetName(name);
                }

                connection.RteBswRequiredVariableDataPrototypeRef = receiverEntryRef;
            }
            else if (this.wrappedContainer is Autosar.IRteBswModuleInstance autosarRteBswModuleInstance)
            {
                Autosar.IRteBswRequiredSenderReceiverConnection connection =
                    autosarRteBswModuleInstance.RteBswRequiredSenderReceiverConnection.GetContainerByName(name) ??
                    autosarRteBswModuleInstance.RteBswRequiredSenderReceiverConnection.FirstOrDefault(
                        c => !string.IsNullOrWhiteSpace(c.RteBswRequiredVariableDataPrototypeRef) &&
                             c.RteBswRequiredVariableDataPrototypeRef.Equals(receiverEntryRef));
                if (connection == null)
                {
                    connection = autosarRteBswModuleInstance.RteBswRequiredSenderReceiverConnection.AddNew(name);
                }
                else
                {
                    connection.SetName(name);
                }

                // Set after the rename so that the Autosar entry ends with both the requested name
                // and receiverEntryRef.
                connection.RteBswRequiredVariableDataPrototypeRef = receiverEntryRef;
            }
        }
    }
}
