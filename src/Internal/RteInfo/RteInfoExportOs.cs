/*
 * Brings an OS configuration and an RTE configuration in line with the generator's code view. It
 * creates, updates and deletes OS counters, events, alarms and resources, and copies task
 * activation counts. Counters, events, alarms and resources share one pattern: remember the
 * existing OS containers whose names start with "Rte_", create or update one container per
 * code-view entry (matched by name), then delete the remembered "Rte_" containers that this run
 * did not export. For events and resources, task references are pruned afterwards. ExportAlarm
 * only looks up counters, tasks and events and never creates them, so it can link only to
 * containers that already exist when it runs. Event export records every mapping it touches so
 * that stale OS event references can be cleared at the end, and two lookup caches are filled once
 * on first use.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
    using torneTec.SystemDesk.BSWPluginBase;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswOverview;
    using torneTec.SystemDesk.Components.RteGenerationController.Messages;

    /// <summary>
    /// Holds three dictionaries that persist across calls on one instance. The mapping registry and
    /// the two instance caches are filled lazily and never cleared, so they reflect the first RTE
    /// configuration they were built from.
    /// </summary>
    internal class RteInfoExportOs
    {
        /// <summary>
        /// Creates or updates one OS counter for a code-view counter and points the single RTE OS
        /// interaction at it. It returns null and leaves the OS configuration untouched when the
        /// RTE configuration has no OsInteraction container. Only the first interaction is ever
        /// used.
        /// </summary>
        private IOsCounter ExportCounter(IRte rteConfig, IOs osConfig, DDCounterID ddCounter)
        {
            IRteOsInteraction rteOsInteraction = rteConfig.RteOsInteraction.FirstOrDefault();
            if (rteOsInteraction == null)
            {
                return null;
            }

            bool onCreate = false;
            // Counters are matched by name, so a code-view counter with an existing name updates
            // that container instead of adding a second one.
            IOsCounter osCounter = osConfig.OsCounter.GetContainerByName(ddCounter.Name);
            if (osCounter == null)
            {
                osCounter = osConfig.OsCounter.AddNew(ddCounter.Name);
                onCreate = true;
            }

            if (osCounter != null)
            {
                // These attributes are overwritten on every run, whether the counter is new or
                // existing, so manual edits to them do not survive an export.
                osCounter.Description = ddCounter.Description;
                osCounter.OsCounterMaxAllowedValue = ddCounter.MaxAllowedValue;
                osCounter.OsCounterMinCycle = ddCounter.MinCycle;
                osCounter.OsCounterTicksPerBase = ddCounter.TicksPerbase;

                // The property is looked up by reflection, so seconds-per-tick is written only
                // when the concrete counter type exposes a property with this exact name;
                // otherwise the value is silently not set on the counter.
                var property = osCounter.GetType().GetProperty("OsSecondsPerTick");
                if (property != null)
                {
                    property.SetValue(osCounter, ddCounter.SecondsPerTick, null);
                }

                // the counter type is fixed for Rte_x counters:
                // only Hardware counter allowed
                if (onCreate)
                {
                    osCounter.OsCounterType = EnumOsCounterType.HARDWARE;
                }

                // There is a single counter reference on the interaction, so each call overwrites
                // it and after ExportCounters it names the last counter exported.
                rteOsInteraction.RteOsCounterRef = osCounter.ToString();
            }

            // This runs outside the null check above, so the interaction's seconds-per-tick is
            // also written from the last exported code-view counter.
            rteOsInteraction.RteOsCounterSecondsPerTicks = ddCounter.SecondsPerTick;
            return osCounter;
        }

        /// <summary>
        /// Adds missing counters, updates attributes. Deletes counters that are no longer used.
        /// </summary>
        internal void ExportCounters(CodeView codeView, IRte rteConfig, IOs osConfig)
        {
            // get all Rte_X counters in the OS config
            var rteCounters = new List<IOsCounter>();
            // The list is taken before exporting, so it holds only counters that existed before
            // this run; counters created below are never candidates for deletion.
            foreach (var osCounter in osConfig.OsCounter)
            {
                string counterName = osCounter.GetName();
                if (!string.IsNullOrEmpty(counterName) && counterName.StartsWith("Rte_"))
                {
                    rteCounters.Add(osCounter);
                }
            }

            var exportedCounters = new List<IOsCounter>();
            foreach (var ddCounter in codeView.Counters.Values)
            {
                // When the RTE has no OS interaction, every entry added here is null, so none of
                // the pre-existing "Rte_" counters counts as exported and all of them are
                // candidates for removal.
                exportedCounters.Add(this.ExportCounter(rteConfig, osConfig, ddCounter));
            }

            // check for Rte_x counters referenced by an alarm but not owned by Rte
            var referencedCounters = new List<IOsCounter>();
            // Only alarms outside the "Rte_" namespace are checked here. A counter they use is
            // protected from deletion, and one warning is submitted per referencing alarm, so a
            // counter used by two such alarms produces two warnings.
            foreach (var alarm in osConfig.OsAlarm)
            {
                if (!alarm.GetName().StartsWith("Rte_"))
                {
                    var counter = osConfig.GetReferenceTarget(alarm.OsAlarmCounterRef) as IOsCounter;
                    if (counter != null && counter.GetName().StartsWith("Rte_"))
                    {
                        referencedCounters.Add(counter);
                        RteGenerationControllerMessages.RteCounterOwnershipReferenceWarningMessage(counter.GetName(), alarm.GetName()).Submit();
                    }
                }
            }

            foreach (var rteCounter in rteCounters)
            {
                // A pre-existing "Rte_" counter is deleted only if no ExportCounter call returned
                // it in this run and no non-"Rte_" alarm refers to it.
                if (exportedCounters.Count == 0 || !exportedCounters.Contains(rteCounter))
                {
                    // the Alarm/Task/OS is no longer used, delete it
                    if (!referencedCounters.Contains(rteCounter))
                    {
                        osConfig.OsCounter.Remove(rteCounter);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the OS event's reference to every OS task whose code-view task lists this event,
        /// and returns those tasks. Tasks with no OS container of the same name are skipped. A task
        /// is returned once per matching entry, so an event listed twice in one task yields that
        /// task twice; ExportsEvents removes such repeats.
        /// </summary>
        private IEnumerable<IOsTask> UpdateOsTaskEventRef(CodeView codeView, IOs osConfig, DDEventID ddEvent, IOsEvent osEvent)
        {
            List<IOsTask> taskList = new List<IOsTask>();

            //the event appert in the references of the ddTask
            foreach (DDTaskID ddTask in codeView.Tasks.Values)
            {
                foreach (DDEventID checkEvent in ddTask.EventRef)
                {
                    if (checkEvent == ddEvent)
                    {
                        var osTask = osConfig.OsTask.GetContainerByName(ddTask.Name);
                        if (osTask != null)
                        {
                            // isert in the autosar order if not exists, update event
                            UpdateReference(osTask.OsTaskEventRef, osEvent.ToString());
                            taskList.Add(osTask);
                        }
                    }
                }
            }

            return taskList;
        }

        /// <summary>
        /// Makes the reference appear exactly once in the list. Scanning backwards keeps the last
        /// occurrence and removes earlier copies, so the existing position is kept. Example: [A, B,
        /// A] with A finds A at index 2, skips B, removes index 0, and leaves [B, A]. The reference
        /// is appended at the end only when it was absent.
        /// </summary>
        private static void UpdateReference(IParameters<string> list, string reference)
        {
            bool found = false;
            // Walking from the end keeps the indices still to be visited valid after RemoveAt.
            for (int index = list.Count - 1; index >= 0; index--)
            {
                if (!found && string.Equals(list[index].ToString(), reference, StringComparison.InvariantCulture))
                {
                    found = true;
                }
                else if (found && string.Equals(list[index].ToString(), reference, StringComparison.InvariantCulture))
                {
                    // remove obsolete duplicate
                    list.RemoveAt(index);
                }
            }

            if (!found)
            {
                list.Add(reference);
            }
        }

        /// <summary>
        /// True only for a data-received, asynchronous-server-call-returns or data-send-completed
        /// event that carries a wait point. Any other event kind, or null, gives false and is
        /// treated as a task-mapped event by ExtractEvent.
        /// </summary>
        private bool IsWaitPointEvent(torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteViewEvent rteViewEvent)
        {
            var dataReceivedEvent = rteViewEvent as torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteDataReceivedEvent;
            var serverCallReturnsEvent = rteViewEvent as torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteAsynchronousServerCallReturnsEvent;
            var dataSendCompletedEvent = rteViewEvent as torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteDataSendCompletedEvent;

            return (dataReceivedEvent != null && dataReceivedEvent.WaitPoint != null)
                || (serverCallReturnsEvent != null && serverCallReturnsEvent.WaitPoint != null)
                || (dataSendCompletedEvent != null && dataSendCompletedEvent.WaitPoint != null);
        }

        /// <summary>
        /// Adds missing events, updates attributes. Deletes events that are no longer used.
        /// </summary>
        public void ExportsEvents(CodeView codeView, IRte rteConfig, IOs osConfig)
        {
            // get all Rte_X events in the OS config
            var rteEvents = new List<IOsEvent>();
            // Only containers present before export are gathered, so events created by
            // ExtractEvent in this run are never deleted here.
            foreach (var osEvent in osConfig.OsEvent)
            {
                string eventName = osEvent.GetName();
                if (!string.IsNullOrEmpty(eventName) && eventName.StartsWith("Rte_"))
                {
                    rteEvents.Add(osEvent);
                }
            }

            var exportedEvents = new List<IOsEvent>();
            // Maps each OS task to the events it should reference after this run. The final
            // pruning pass uses it to decide which "Rte_" references to keep.
            var tasksToEventRef = new Dictionary<IOsTask, List<IOsEvent>>();
            foreach (var ddEvent in codeView.Events.Values)
            {
                // ExtractEvent also rewrites the OS event references of matching wait points and
                // event-to-task mappings and registers them. DeleteInvalidOsEventRefs depends on
                // that registration at the end.
                IOsEvent osEvent = this.ExtractEvent(rteConfig, osConfig, ddEvent);
                if (osEvent != null)
                {
                    if (!exportedEvents.Contains(osEvent))
                    {
                        exportedEvents.Add(osEvent);
                    }

                    // set the event into the autosar position into the event refer
                    var taskList = this.UpdateOsTaskEventRef(codeView, osConfig, ddEvent, osEvent);
                    foreach (var osTask in taskList)
                    {
                        if (!tasksToEventRef.ContainsKey(osTask))
                        {
                            tasksToEventRef.Add(osTask, new List<IOsEvent>());
                        }

                        if (!tasksToEventRef[osTask].Contains(osEvent))
                        {
                            tasksToEventRef[osTask].Add(osEvent);
                        }
                    }
                }
            }

            // An unexported "Rte_" event is deleted even if non-"Rte_" containers refer to it;
            // only task references to it are cleaned up first.
            foreach (var rteEvent in rteEvents)
            {
                if (exportedEvents.Count == 0 || !exportedEvents.Contains(rteEvent))
                {
                    // first remove all references from the tasks, and then remove the event itself too
                    foreach (var osTask in osConfig.OsTask)
                    {
                        // we have to iterate through a copy of the list, because we modify the target list
                        var refCopy = new List<string>();
                        // References are matched by resolving them to the event container, not by
                        // string, so differently written references to the same event are all
                        // caught.
                        foreach (string referenceString in osTask.OsTaskEventRef)
                        {
                            var target = osConfig.GetReferenceTarget(referenceString) as IOsEvent;
                            if (target != null && target == rteEvent)
                            {
                                refCopy.Add(referenceString);
                            }
                        }

                        foreach (string referenceString in refCopy)
                        {
                            osTask.OsTaskEventRef.Remove(referenceString);
                        }
                    }

                    // the Alarm/Task/OS is no longer used, delete it
                    osConfig.OsEvent.Remove(rteEvent);
                }
            }

            // delete all old references that are no longer in record set for this export
            foreach (var task in osConfig.OsTask)
            {
                // The references are copied into an array so that entries can be removed from the
                // live list during the loop.
                var referenceContainers = new string[task.OsTaskEventRef.Count];
                task.OsTaskEventRef.CopyTo(referenceContainers, 0);
                foreach (var reference in referenceContainers)
                {
                    // A reference that no longer resolves to an event is removed whatever its
                    // name, including references the generator never wrote.
                    IOsEvent referencedEvent = osConfig.GetReferenceTarget(reference) as IOsEvent;
                    if (referencedEvent == null)
                    {
                        // remove the reference in general, because the reference refers to a non existing EVENT container
                        task.OsTaskEventRef.Remove(reference);
                    }
                    else
                    {
                        // check if Rte_x event
                        if (referencedEvent.GetName().StartsWith("Rte_"))
                        {
                            // check if the osEvent is exported
                            if (!tasksToEventRef.ContainsKey(task) || !tasksToEventRef[task].Contains(referencedEvent))
                            {
                                // remove the reference because it is not used by this run
                                task.OsTaskEventRef.Remove(reference);
                            }
                            else
                            {
                                // the used event was found and will be removed from tasksToEventRef
                                tasksToEventRef[task].Remove(referencedEvent);
                            }
                        }
                    }
                }
            }

            // Must run after every ExtractEvent call above, because it clears the OS event
            // reference on every wait point and mapping that was not registered during this run.
            this.DeleteInvalidOsEventRefs(rteConfig);
        }

        /// <summary>
        /// Finds or creates the OS event by name, then writes its reference into every RTE mapping
        /// tied to one of the code-view event's related RTE view events. Author and description are
        /// set only when the event is created, so an existing event keeps its description. Mappings
        /// are matched when the AUTOSAR path of the view event's entity equals the mapping's event
        /// reference.
        /// </summary>
        private IOsEvent ExtractEvent(IRte rteConfig, IOs osConfig, DDEventID ddEvent)
        {
            IOsEvent osEvent = osConfig.OsEvent.GetContainerByName(ddEvent.Name);
            if (osEvent == null)
            {
                osEvent = osConfig.OsEvent.AddNew(ddEvent.Name);
                ((ContainerBase)osEvent).Author = "SD_RTE_CODE_GENERATOR";
                osEvent.Description = ddEvent.Description;
            }

            // Entries that are null or have no SWC are skipped without any change.
            foreach (torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteViewEvent rteViewEvent in ddEvent.RelatedRteEvent)
            {
                torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteSwc rteSwc = null;
                if (rteViewEvent != null)
                {
                    rteSwc = rteViewEvent.Swc;
                }

                if (rteSwc != null)
                {
                    // SWC events are resolved through the component-instance cache. Basic-software
                    // events go through the BSW module instance branch below.
                    if (!rteViewEvent.IsBasicSoftwareDescriptionElement)
                    {
                        // this is a summary SWC and we need to check SWC event to task mapping
                        IRteSwComponentInstance rteSwcInstance = GetComponentInstance(rteConfig, rteSwc);
                        if (rteSwcInstance != null)
                        {
                            // Wait-point events are written to the instance's wait points, and all
                            // other events to its event-to-task mappings. An event therefore never
                            // touches both kinds of container.
                            if (this.IsWaitPointEvent(rteViewEvent))
                            {
                                foreach (IRteWaitPoint rteWaitPoint in rteSwcInstance.RteWaitPoint)
                                {
                                    string eventRef = rteWaitPoint.RteEventRef;
                                    var viewEvent = rteViewEvent.SystemDeskEntity as DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;
                                    if (viewEvent != null && viewEvent.AUTOSARPathName.Equals(eventRef))
                                    {
                                        // The reference is written only when it differs, but the
                                        // wait point is registered either way so that
                                        // DeleteInvalidOsEventRefs keeps it.
                                        if (!string.Equals(rteWaitPoint.RteOsEventRef, osEvent.ToString(), StringComparison.InvariantCulture))
                                        {
                                            rteWaitPoint.RteOsEventRef = osEvent.ToString();
                                        }

                                        this.RegisterMapping(rteSwcInstance, rteWaitPoint);
                                    }
                                }
                            }
                            else
                            {
                                foreach (IRteEventToTaskMapping mapping in rteSwcInstance.RteEventToTaskMapping)
                                {
                                    var eventRef = mapping.RteEventRef;
                                    var viewEvent = rteViewEvent.SystemDeskEntity as DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;
                                    if (viewEvent != null && viewEvent.AUTOSARPathName.Equals(eventRef))
                                    {
                                        if (mapping.RteUsedOsEventRef == null || mapping.RteUsedOsEventRef != osEvent.ToString())
                                        {
                                            mapping.RteUsedOsEventRef = osEvent.ToString();
                                        }

                                        // Registration happens even when the reference was already
                                        // correct, because any mapping left unregistered loses its
                                        // OS event reference at the end of ExportsEvents.
                                        this.RegisterMapping(rteSwcInstance, mapping);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // get BSW instance
                        IRteBswModuleInstance bswModuleInstance = GetBswInstanceMappings(rteConfig, rteSwc as torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteBasicSwc);
                        if (bswModuleInstance != null)
                        {
                            foreach (IRteBswEventToTaskMapping mapping in bswModuleInstance.RteBswEventToTaskMapping)
                            {
                                string eventRef = mapping.RteBswEventRef;
                                var viewEvent = rteViewEvent.SystemDeskEntity as DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;
                                if (viewEvent != null && viewEvent.AUTOSARPathName.Equals(eventRef))
                                {
                                    if (mapping.RteBswEventRef == null || mapping.RteBswUsedOsEventRef != osEvent.ToString())
                                    {
                                        mapping.RteBswUsedOsEventRef = osEvent.ToString();
                                    }

                                    // Registered under the BSW module instance, matching the key
                                    // DeleteInvalidOsEventRefs uses when it walks
                                    // RteBswModuleInstance.
                                    this.RegisterMapping(bswModuleInstance, mapping);
                                }
                            }
                        }
                    }
                }
            }

            return osEvent;
        }

        /// <summary>
        /// Records that a mapping of a given instance was updated in this run. The list may hold
        /// the same mapping more than once when several view events match it; ContainsMapping only
        /// tests for presence, so repeats do no harm.
        /// </summary>
        private void RegisterMapping(IModuleContainer instance, IModuleContainer mapping)
        {
            if (this.updatedMappings == null)
            {
                this.updatedMappings = new Dictionary<IModuleContainer, List<IModuleContainer>>();
            }

            if (!this.updatedMappings.ContainsKey(instance))
            {
                this.updatedMappings.Add(instance, new List<IModuleContainer>());
            }

            this.updatedMappings[instance].Add(mapping);
        }

        /// <summary>
        /// Returns false when nothing at all has been registered. In that case
        /// DeleteInvalidOsEventRefs clears every non-empty OS event reference it visits.
        /// </summary>
        private bool ContainsMapping(IModuleContainer instance, IModuleContainer mapping)
        {
            if ((this.updatedMappings != null) && this.updatedMappings.ContainsKey(instance) && this.updatedMappings[instance].Contains(mapping))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the OS event reference on every SWC wait point, SWC event-to-task mapping and BSW
        /// event-to-task mapping that ExtractEvent did not register. References that are already
        /// empty are left as they are.
        /// </summary>
        private void DeleteInvalidOsEventRefs(IRte rteConfig)
        {
            foreach (IRteSwComponentInstance instance in rteConfig.RteSwComponentInstance)
            {
                foreach (IRteWaitPoint mapping in instance.RteWaitPoint)
                {
                    if (!this.ContainsMapping(instance, mapping) && !string.IsNullOrEmpty(mapping.RteOsEventRef))
                    {
                        mapping.RteOsEventRef = null;
                    }
                }

                foreach (IRteEventToTaskMapping mapping in instance.RteEventToTaskMapping)
                {
                    if (!this.ContainsMapping(instance, mapping) && !string.IsNullOrEmpty(mapping.RteUsedOsEventRef))
                    {
                        mapping.RteUsedOsEventRef = null;
                    }
                }
            }

            foreach (IRteBswModuleInstance instance in rteConfig.RteBswModuleInstance)
            {
                foreach (IRteBswEventToTaskMapping mapping in instance.RteBswEventToTaskMapping)
                {
                    if (!this.ContainsMapping(instance, mapping) && !string.IsNullOrEmpty(mapping.RteBswUsedOsEventRef))
                    {
                        mapping.RteBswUsedOsEventRef = null;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts or updates an alarm and resets references if the event is no longer referred
        /// </summary>
        public IOsAlarm ExportAlarm(IRte rteConfig, IOs osConfig, DDAlarmID ddAlarm)
        {
            IOsAlarm osAlarm = osConfig.OsAlarm.GetContainerByName(ddAlarm.Name);
            if (osAlarm == null)
            {
                osAlarm = osConfig.OsAlarm.AddNew(ddAlarm.Name);
            }

            osAlarm.Description = ddAlarm.Description;
            // The counter reference changes only when a counter with that name already exists. If
            // it does not, the alarm keeps whatever counter reference it had, so ExportCounters is
            // expected to have run first.
            if (ddAlarm.Counter != null)
            {
                IOsCounter osCounter = osConfig.OsCounter.GetContainerByName(ddAlarm.Counter.Name);
                if (osCounter != null && osAlarm.OsAlarmCounterRef != osCounter.ToString())
                {
                    osAlarm.OsAlarmCounterRef = osCounter.ToString();
                }
            }

            // Only the two handled actions change the alarm; any other action value leaves the
            // alarm's action settings untouched.
            switch (ddAlarm.Action)
            {
                case AlarmAction.TASK_ACTIVATION:
                    osAlarm.OsAlarmAction.ChoiceOsAlarmAction = EnumOsAlarmAction.OsAlarmActivateTask;
                    IOsAlarmActivateTask osAlarmActivateTask;
                    // The first existing activate-task sub-container is reused, so at most one is
                    // created, and it is named after the enum member's text.
                    if (osAlarm.OsAlarmAction.OsAlarmActivateTask.Count > 0)
                    {
                        osAlarmActivateTask = osAlarm.OsAlarmAction.OsAlarmActivateTask[0];
                    }
                    else
                    {
                        osAlarmActivateTask = osAlarm.OsAlarmAction.OsAlarmActivateTask.AddNew(EnumOsAlarmAction.OsAlarmActivateTask.ToString());
                    }

                    if (ddAlarm.Task != null)
                    {
                        IOsTask osTask = osConfig.OsTask.GetContainerByName(ddAlarm.Task.Name);
                        // If the task is missing, the previous task reference stays in place.
                        // Event setting below clears it instead.
                        if (osTask != null)
                        {
                            osAlarmActivateTask.OsAlarmActivateTaskRef = osTask.ToString();

                            // The RTE activation entry for this task, when one exists, is pointed
                            // back at this alarm, so the two configurations reference each other.
                            IRteUsedOsActivation usedOsActivation = GetUsedOsActivation(rteConfig, osTask);
                            if (usedOsActivation != null)
                            {
                                usedOsActivation.RteActivationOsAlarmRef = osAlarm.ToString();
                            }
                        }
                    }

                    break;
                case AlarmAction.EVENT_SETTING:
                    osAlarm.OsAlarmAction.ChoiceOsAlarmAction = EnumOsAlarmAction.OsAlarmSetEvent;
                    IOsAlarmSetEvent osAlarmSetEvent = null;
                    // When the set-event list itself is null, no sub-container can be created and
                    // the whole event-setting branch does nothing further.
                    if (osAlarm.OsAlarmAction.OsAlarmSetEvent != null)
                    {
                        if (osAlarm.OsAlarmAction.OsAlarmSetEvent.Count > 0)
                        {
                            osAlarmSetEvent = osAlarm.OsAlarmAction.OsAlarmSetEvent[0];
                        }
                        else
                        {
                            osAlarmSetEvent = osAlarm.OsAlarmAction.OsAlarmSetEvent.AddNew(EnumOsAlarmAction.OsAlarmSetEvent.ToString());
                        }
                    }

                    if (osAlarmSetEvent != null)
                    {
                        if (ddAlarm.Task != null)
                        {
                            IOsTask osTask = osConfig.OsTask.GetContainerByName(ddAlarm.Task.Name);
                            if (osTask != null)
                            {
                                if (osAlarmSetEvent.OsAlarmSetEventTaskRef != osTask.ToString())
                                {
                                    osAlarmSetEvent.OsAlarmSetEventTaskRef = osTask.ToString();
                                }

                                IRteUsedOsActivation usedOsActivation = GetUsedOsActivation(rteConfig, osTask);
                                if (usedOsActivation != null)
                                {
                                    usedOsActivation.RteActivationOsAlarmRef = osAlarm.ToString();
                                }
                            }
                            else
                            {
                                // The task reference is cleared here because the named task does
                                // not exist in the OS configuration.
                                osAlarmSetEvent.OsAlarmSetEventTaskRef = null;
                            }
                        }

                        if (ddAlarm.Event != null)
                        {
                            IOsEvent osEvent = osConfig.OsEvent.GetContainerByName(ddAlarm.Event.Name);
                            if (osEvent != null)
                            {
                                if (osAlarmSetEvent.OsAlarmSetEventRef != osEvent.ToString())
                                {
                                    osAlarmSetEvent.OsAlarmSetEventRef = osEvent.ToString();
                                }
                            }
                            else
                            {
                                // The event reference is also cleared when no OS event has this
                                // name, which happens when the event was not exported before the
                                // alarm.
                                osAlarmSetEvent.OsAlarmSetEventRef = null;
                            }
                        }
                    }

                    break;
            }

            return osAlarm;
        }

        /// <summary>
        /// Returns the first used-activation entry of the first RTE OS interaction whose task
        /// reference equals the task's string form, compared ordinally. Returns null when there is
        /// no interaction or no match; entries with an empty task reference never match.
        /// </summary>
        private static IRteUsedOsActivation GetUsedOsActivation(IRte rteConfig, IOsTask task)
        {
            IRteOsInteraction rteOsInteraction = rteConfig.RteOsInteraction.FirstOrDefault();
            if (rteOsInteraction != null)
            {
                return rteOsInteraction.RteUsedOsActivation.FirstOrDefault(p => !string.IsNullOrEmpty(p.RteActivationOsTaskRef) && p.RteActivationOsTaskRef.Equals(task.ToString()));
            }

            return null;
        }

        /// <summary>
        /// Adds missing alarms, updates attributes. Deletes alarms that are no longer used.
        /// </summary>
        public void ExportAlarms(CodeView codeView, IRte rteConfig, IOs osConfig)
        {
            // get all Rte_X alarms in the OS config
            var rteAlarms = new List<IOsAlarm>();
            // Only alarms present before this run are gathered, so alarms created by ExportAlarm
            // are never candidates for removal.
            foreach (var osAlarm in osConfig.OsAlarm)
            {
                string alarmName = osAlarm.GetName();
                if (!string.IsNullOrEmpty(alarmName) && alarmName.StartsWith("Rte_"))
                {
                    rteAlarms.Add(osAlarm);
                }
            }

            var exportedAlarms = new List<IOsAlarm>();
            foreach (var ddAlarm in codeView.Alarms.Values)
            {
                IOsAlarm osAlarm = this.ExportAlarm(rteConfig, osConfig, ddAlarm);
                // The same alarm container can be returned for two code-view alarms with the same
                // name, so it is added only once.
                if (osAlarm != null && !exportedAlarms.Contains(osAlarm))
                {
                    exportedAlarms.Add(osAlarm);
                }
            }

            foreach (var rteAlarm in rteAlarms)
            {
                // Unlike counters, alarms are removed without checking whether other containers
                // still refer to them.
                if (exportedAlarms.Count == 0 || !exportedAlarms.Contains(rteAlarm))
                {
                    // the Alarm/Task/OS is no longer used, delete it
                    osConfig.OsAlarm.Remove(rteAlarm);
                }
            }
        }

        /// <summary>
        /// Copies description and resource property from the code-view resource to the OS resource,
        /// writing only values that differ, and returns the same container. A linked resource that
        /// does not exist yet is created and updated by a recursive call. Recursion stops as soon
        /// as the link target already exists. Example: when A links to B and B links back to A,
        /// Export has already created A, so updating the new B finds A and ends.
        /// </summary>
        private IOsResource UpdateOsResource(IOs osConfig, IOsResource osResource, DDResourceID ddResource, ref List<IOsResource> exportedOsResources)
        {
            if (!string.Equals(ddResource.Description, osResource.Description, StringComparison.InvariantCulture))
            {
                osResource.Description = ddResource.Description;
            }

            switch (ddResource.ResourceProperty)
            {
                case ResourceProperty.INTERNAL:
                    if (osResource.OsResourceProperty != EnumOsResourceProperty.INTERNAL)
                    {
                        osResource.OsResourceProperty = EnumOsResourceProperty.INTERNAL;
                    }

                    break;
                case ResourceProperty.LINKED:
                    if (osResource.OsResourceProperty != EnumOsResourceProperty.LINKED)
                    {
                        osResource.OsResourceProperty = EnumOsResourceProperty.LINKED;
                    }

                    // A linked target that already exists is only referenced and marked as
                    // exported; its own attributes are not updated here.
                    DDResourceID linkedResource = ddResource.LinkedResource;
                    IOsResource linkedOsResource = osConfig.OsResource.GetContainerByName(linkedResource.Name);
                    if (linkedOsResource == null)
                    {
                        linkedOsResource = osConfig.OsResource.AddNew(linkedResource.Name);

                        // recursive call
                        linkedOsResource = this.UpdateOsResource(osConfig, linkedOsResource, linkedResource, ref exportedOsResources);
                    }

                    // The link target is marked as exported so that ExportResources does not
                    // delete it, even if it has no code-view entry of its own.
                    if (!exportedOsResources.Contains(linkedOsResource))
                    {
                        exportedOsResources.Add(linkedOsResource);
                    }

                    osResource.OsResourceLinkedResourceRef = linkedOsResource.ToString();
                    break;
                case ResourceProperty.STANDARD:
                    if (osResource.OsResourceProperty != EnumOsResourceProperty.STANDARD)
                    {
                        osResource.OsResourceProperty = EnumOsResourceProperty.STANDARD;
                    }

                    break;
            }

            return osResource;
        }

        /// <summary>
        /// Creates or updates one OS resource and records which OS tasks should reference it. A
        /// task is recorded when its code-view entry lists a resource with the same name (string
        /// equality) and an OS task with the task's name exists. The two by-ref collections are
        /// shared across all resources of one ExportResources call.
        /// </summary>
        private void Export(CodeView codeView, IRte rteConfig, IOs osConfig, DDResourceID ddResource, ref List<IOsResource> exportedOsResources, ref Dictionary<IOsTask, List<IOsResource>> dicTaskResourceRef)
        {
            IOsResource osResource = osConfig.OsResource.GetContainerByName(ddResource.Name);
            if (osResource == null)
            {
                osResource = osConfig.OsResource.AddNew(ddResource.Name);
            }

            // Marked before UpdateOsResource runs, so a link chain that leads back to this
            // resource finds it already listed.
            if (!exportedOsResources.Contains(osResource))
            {
                exportedOsResources.Add(osResource);
            }

            this.UpdateOsResource(osConfig, osResource, ddResource, ref exportedOsResources);
            foreach (var ddTask in codeView.Tasks.Values)
            {
                // check if the Task is exprt
                if (ddTask != null)
                {
                    // Resources are matched by name rather than by object, so any code-view
                    // resource with this name counts as a match.
                    foreach (DDResourceID resourceRef in ddTask.ResourceRef)
                    {
                        if (resourceRef.Name == ddResource.Name)
                        {
                            IOsTask osTask = osConfig.OsTask.GetContainerByName(ddTask.Name);
                            if (osTask != null)
                            {
                                if (!dicTaskResourceRef.ContainsKey(osTask))
                                {
                                    dicTaskResourceRef.Add(osTask, new List<IOsResource>());
                                }

                                if (!dicTaskResourceRef[osTask].Contains(osResource))
                                {
                                    dicTaskResourceRef[osTask].Add(osResource);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronises OS resources and task resource references with the code view in three
        /// steps. It exports each resource, deletes unexported "Rte_" resources together with the
        /// task references to them, and then rebuilds each task's references from the recorded map.
        /// Recorded references that are already present keep their position, and new ones are
        /// appended.
        /// </summary>
        public void ExportResources(CodeView codeView, IRte rteConfig, IOs osConfig)
        {
            // get all Rte_X in the OS config
            var rteResources = new List<IOsResource>();
            foreach (var osResource in osConfig.OsResource)
            {
                string resourceName = osResource.GetName();
                if (!string.IsNullOrEmpty(resourceName) && resourceName.StartsWith("Rte_"))
                {
                    rteResources.Add(osResource);
                }
            }

            var exportedResources = new List<IOsResource>();
            var tasksToResourceRef = new Dictionary<IOsTask, List<IOsResource>>();
            foreach (var ddResource in codeView.Resources.Values)
            {
                this.Export(codeView, rteConfig, osConfig, ddResource, ref exportedResources, ref tasksToResourceRef);
            }

            foreach (var rteResource in rteResources)
            {
                // The task references to the resource are removed before the resource itself, so
                // no task is left pointing at a deleted container.
                if (exportedResources.Count == 0 || !exportedResources.Contains(rteResource))
                {
                    // first remove all references from the tasks, and then remove the resource itself too
                    foreach (var osTask in osConfig.OsTask)
                    {
                        // ToList iterates over a snapshot, so entries can be removed from the live
                        // list during the loop.
                        foreach (string referenceString in osTask.OsTaskResourceRef.ToList())
                        {
                            var target = osConfig.GetReferenceTarget(referenceString) as IOsResource;
                            if (target != null && target == rteResource)
                            {
                                ((IList)osTask.OsTaskResourceRef).Remove(referenceString);
                            }
                        }
                    }

                    // the Alarm/Task/OS is no longer used, delete it
                    osConfig.OsResource.Remove(rteResource);
                }
            }

            // Unlike event export, this pass removes references to any resource, "Rte_" or not,
            // that was not recorded for the task in this run. References to resources the
            // generator does not manage are removed too.
            foreach (var task in osConfig.OsTask)
            {
                if (task.OsTaskResourceRef.Count > 0)
                {
                    // we have to iterate through a copy of the list, because we modify the target list
                    var referenceContainers = new string[task.OsTaskResourceRef.Count];
                    task.OsTaskResourceRef.CopyTo(referenceContainers, 0);

                    //find deleted resources
                    foreach (var reference in referenceContainers)
                    {
                        // After the deletions above, references to removed "Rte_" resources no
                        // longer resolve and are dropped here along with any other dangling
                        // references.
                        IOsResource referencedResource = osConfig.GetReferenceTarget(reference) as IOsResource;
                        if (referencedResource == null)
                        {
                            // remove the reference in general, because the reference refers to a non existing resource container
                            task.OsTaskResourceRef.Remove(reference);
                        }
                        else if (!tasksToResourceRef.ContainsKey(task) || !tasksToResourceRef[task].Contains(referencedResource))
                        {
                            // check if the osResource is exported
                            // remove the reference because it is not used by this run
                            task.OsTaskResourceRef.Remove(reference);
                        }
                        else
                        {
                            // the used resource was found and will be removed from tasksToResourceRef
                            tasksToResourceRef[task].Remove(referencedResource);
                        }
                    }
                }
            }

            //add new
            foreach (var task in tasksToResourceRef.Keys)
            {
                foreach (var resource in tasksToResourceRef[task])
                {
                    task.OsTaskResourceRef.Add(resource.ToString());
                }
            }
        }

        /// <summary>
        /// Finds the RTE SWC component instance whose referenced prototype is the view SWC's
        /// underlying entity, or null if there is none. On first use, every instance is indexed by
        /// its resolved reference target, keeping the first instance per target and skipping
        /// unresolved references. The index is not rebuilt, so instances added to the RTE
        /// configuration later are not found.
        /// </summary>
        private IRteSwComponentInstance GetComponentInstance(IRte rteConfig, torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteSwc rteSwc)
        {
            IRteSwComponentInstance ret;
            if (this.componentInstanceByTarget == null)
            {
                this.componentInstanceByTarget = new Dictionary<object, IRteSwComponentInstance>();
                foreach (var mapping in rteConfig.RteSwComponentInstance)
                {
                    object referenceTarget = rteConfig.GetReferenceTarget(mapping.RteSoftwareComponentInstanceRef);
                    if (referenceTarget != null && !this.componentInstanceByTarget.ContainsKey(referenceTarget))
                    {
                        this.componentInstanceByTarget.Add(referenceTarget, mapping);
                    }
                }
            }

            this.componentInstanceByTarget.TryGetValue(rteSwc.SystemDeskEntity, out ret);
            return ret;
        }

        /// <summary>
        /// Finds the BSW module instance for a view basic SWC. Returns null for null inputs or when
        /// no implementation matches. On first use, instances are indexed by module description,
        /// taken as the owner of the implementation's internal behavior, and then by
        /// implementation. Implementations without such an owner are left out, and only the first
        /// instance per implementation is kept.
        /// </summary>
        private IRteBswModuleInstance GetBswInstanceMappings(IRte rteConfig, torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.RteBasicSwc bswSwc)
        {
            if (rteConfig == null || bswSwc == null)
            {
                return null;
            }

            if (bswInstanceByModuleDescription == null)
            {
                bswInstanceByModuleDescription = new Dictionary<IBswModuleDescription, Dictionary<IBswImplementation, IRteBswModuleInstance>>();
                foreach (var mapping in rteConfig.RteBswModuleInstance)
                {
                    IBswModuleDescription moduleDescription = null;
                    IBswImplementation bswImplementation = rteConfig.GetReferenceTarget(mapping.RteBswImplementationRef) as IBswImplementation;
                    if (bswImplementation != null)
                    {
                        IBswInternalBehavior bswIntBehavior = bswImplementation.BehaviorRef.Value;
                        if (bswIntBehavior != null)
                        {
                            moduleDescription = bswIntBehavior.Owner as IBswModuleDescription;
                        }

                        // fill description module to implementation map
                        if (moduleDescription != null && !bswInstanceByModuleDescription.ContainsKey(moduleDescription))
                        {
                            bswInstanceByModuleDescription.Add(moduleDescription, new Dictionary<IBswImplementation, IRteBswModuleInstance>());
                        }

                        if (moduleDescription != null && !bswInstanceByModuleDescription[moduleDescription].ContainsKey(bswImplementation))
                        {
                            bswInstanceByModuleDescription[moduleDescription].Add(bswImplementation, mapping);
                        }
                    }
                }
            }

            var bswModuleDescription = bswSwc.BswSystemDeskEntity as IBswModuleDescription;
            IRteBswModuleInstance ret = null;
            if (bswModuleDescription != null && bswInstanceByModuleDescription.TryGetValue(bswModuleDescription, out Dictionary<IBswImplementation, IRteBswModuleInstance> implementationMapping))
            {
                // we found the related BSW def, now get the right BSW impl by checking the VendorApiInfix
                foreach (IBswImplementation implementation in implementationMapping.Keys)
                {
                    uint bswVendorId;
                    // The vendor ids match when the implementation has one and the SWC's text
                    // parses to the same unsigned number (for example "30" and 30), or when both
                    // are absent or empty. Text that does not parse never matches an
                    // implementation with a vendor id.
                    if ((implementation.VendorId.Value != null && uint.TryParse(bswSwc.VendorId, out bswVendorId) && implementation.VendorId.Value.Value == bswVendorId) ||
                        (!implementation.VendorId.Value.HasValue && string.IsNullOrEmpty(bswSwc.VendorId)))
                    {
                        // The vendor API infix must also be equal, compared as strings, with null
                        // and empty counting as different.
                        if (bswSwc.VendorApiInfix == implementation.VendorApiInfix.Value)
                        {
                            ret = implementationMapping[implementation];
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Copies the activation count of each code-view task to the OS task of the same name.
        /// Tasks are never created or removed, and tasks with no OS container are skipped.
        /// </summary>
        public void ExportTasks(CodeView codeView, IOs osConfig)
        {
            foreach (var ddTask in codeView.Tasks.Values)
            {
                IOsTask osTask = osConfig.OsTask.GetContainerByName(ddTask.Name);
                if (osTask != null)
                {
                    osTask.OsTaskActivation = ddTask.Activation;
                }
            }
        }

        /// <summary>
        /// Cache from resolved SWC instance reference target to RTE component instance, built by
        /// the first GetComponentInstance call.
        /// </summary>
        private Dictionary<object, IRteSwComponentInstance> componentInstanceByTarget;
        /// <summary>
        /// Cache from BSW module description to implementation to RTE BSW module instance, built by
        /// the first GetBswInstanceMappings call.
        /// </summary>
        private Dictionary<IBswModuleDescription, Dictionary<IBswImplementation, IRteBswModuleInstance>> bswInstanceByModuleDescription;
        /// <summary>
        /// Every mapping ExtractEvent updated, grouped by owning SWC or BSW instance;
        /// DeleteInvalidOsEventRefs keeps the references only of these mappings. It is not cleared
        /// between ExportsEvents calls.
        /// </summary>
        private Dictionary<IModuleContainer, List<IModuleContainer>> updatedMappings;
    }
}
