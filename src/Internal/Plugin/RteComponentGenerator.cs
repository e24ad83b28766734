/*
 * Creates or refreshes, in the active AUTOSAR project, the atomic software component behind an Rte
 * intervention configuration, together with its BSW module description, implementations and
 * SWC-BSW mapping. CreateOrUpdateRteComponent drives the run. It first resolves the component
 * type, prototype, internal behaviour and implementation into instance fields that the later
 * helpers read, then synchronises one runnable per intervention service and gathers each service's
 * data elements from its intervention points. The enable, input and output port builders use those
 * runnables and data elements to create or reuse ports, sender-receiver interfaces, data elements
 * and data accesses; they return the ports they kept and fill shared dictionaries with used data
 * accesses and needed type pairs. From those results the entry method deletes unlisted ports,
 * orphaned interfaces and unused data accesses, and last rewrites the data type mapping set.
 */
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.BSWPluginBase;
using torneTec.SystemDesk.BSWPluginBase.Automation;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.BSWPluginBase.RteInterventionHelper;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswBehavior;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswImplementation;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.BswModuleTemplate.BswOverview;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.SwcBswMapping;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Communication;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.PortInterface;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using System;
using System.Collections.Generic;
using System.Linq;



namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    internal partial class RteComponentGenerator
    {
        /// <summary>
        /// GetBaseType imports both templates when a platform base type is not found under its
        /// AUTOSAR path; the path text is handed to the serializer as written here.
        /// </summary>
        private const string AutosarPlatformTemplatePath = "<InstallationDir>\\Templates\\AUTOSAR_Platform.arxml";
        private const string AutosarGenDefTemplatePath = "<InstallationDir>\\Templates\\AUTOSAR_GenDef.arxml";

        private readonly string[] defaultPackage = new string[] { "torneTec", "Services", "Rte" };

        /// <summary>
        /// Run state filled by CreateOrGetAtomicAndInternalBehaviorAndImplementation at the start
        /// of CreateOrUpdateRteComponent. The runnable, port, interface and type helpers read these
        /// fields, so they must not be called before that step.
        /// </summary>
        private IRootSwCompositionPrototype rootSwc;
        private IAtomicSwComponentType rteSwcType;
        private ISwComponentPrototype rteSwcPrototype;
        private ISwcInternalBehavior rteIb;
        private ISwcImplementation rteImpl;
        /// <summary>
        /// Element collection of the package that holds the component type; interfaces and
        /// implementation data types are searched and added here. It stays null when the
        /// behaviour's parent is not an atomic component type, while CreateOrGetInterface and the
        /// two type helpers need it to be set.
        /// </summary>
        private IPackageableElements packageableElements;

        private const string DefaultImplementationPrefix = "Impl_";
        private const string DefaultInternalBehaviorPrefix = "IB_";
        /// <summary>
        /// The BSW prefixes are joined to the module configuration's short name: for a short name
        /// Rte they give BswImpl_Rte, BswIB_Rte and SBM_Rte, each then passed through a
        /// CreateNewDefaultName call before use.
        /// </summary>
        internal const string DefaultBswImplementationPrefix = "BswImpl_";
        internal const string DefaultBswInternalBehaviorPrefix = "BswIB_";
        private const string DefaultModuleDescriptionPrefix = "MD_";
        internal const string DefaultSwcBswMappingPrefix = "SBM_";

        /// <summary>
        /// Returns the same rteConfig instance it was given, after updating its references. The
        /// order of steps matters: runnables must exist before the port builders look them up by
        /// service name, and the cleanup after the builders relies on their returned port lists and
        /// on the filled usedDataAccesses dictionary.
        /// </summary>
        internal IRte_RteIntervention CreateOrUpdateRteComponent(
            IEcucValueCollection automationEcuConfig,
            IEcucModuleConfigurationValues automationModuleConfig,
            IRte_RteIntervention rteConfig)
        {
            // Sets rootSwc, rteImpl, rteIb, rteSwcType, packageableElements and rteSwcPrototype;
            // each later step in this method reads some of them.
            ISwcImplementation rteImplementation = CreateOrGetAtomicAndInternalBehaviorAndImplementation(automationEcuConfig, automationModuleConfig);


            // A module description is created, or repaired, only when none with a behaviour is
            // referenced yet. Otherwise the existing reference is copied into the Rte
            // configuration's implementation reference.
            if (automationModuleConfig.ModuleDescriptionRef == null || automationModuleConfig.ModuleDescriptionRef.BehaviorRef == null)
            {
                // Created or repaired and stored back, so the mapping step below gets a non-null
                // module description reference in both branches.
                IBswImplementation bswImplementation = CreateOrGetBswDecriptionAndInternalBehaviorAndImplementation(automationModuleConfig);
                automationModuleConfig.ModuleDescriptionRef = bswImplementation;
            }
            else
            {
                // Update Implementation Reference
                ((Module)rteConfig).ImplementationRef = automationModuleConfig.ModuleDescriptionRef.AUTOSARPathName;
            }
            // Reads ModuleDescriptionRef after the branch, so either the freshly created or the
            // existing BSW implementation is linked through one shared mapping to the SWC
            // implementation resolved above.
            CreateBswSwcMappings(automationModuleConfig, automationModuleConfig.ModuleDescriptionRef, rteImplementation);

            // Runs before the port builders because each of them fetches a runnable with
            // rteIb.Runnables.Item(service name), which needs the runnables this call creates or
            // renames.
            CreateTestServiceRunnables(rteConfig);

            // Each service gets an entry, possibly an empty list; CreateOrUpdatePortDataElement
            // returns null for an empty list, and then no data access is built for that service.
            Dictionary<IRteInterventionService, List<DataElement>> testServiceDataElements = GetReadWriteDataElements(rteConfig);

            List<IPortPrototype> neededRtePorts = new List<IPortPrototype>();

            // Accumulators shared by the three port builders: adt2IdtMappings collects the
            // application-to-implementation type pairs written to the mapping set at the end, and
            // usedDataAccesses records per runnable the receive and send points to keep.
            Dictionary<IApplicationDataType, IImplementationDataType> adt2IdtMappings = new Dictionary<IApplicationDataType, IImplementationDataType>();
            Dictionary<IRunnableEntity, List<IVariableAccess>> usedDataAccesses = new Dictionary<IRunnableEntity, List<IVariableAccess>>();

            // The three builders' results are joined into one list; any component port missing
            // from it is removed below, so a port that a builder skips in this run disappears.
            neededRtePorts.AddRange(CreateEnablePorts(rteConfig, testServiceDataElements, ref adt2IdtMappings, ref usedDataAccesses));
            neededRtePorts.AddRange(CreateInputPorts(rteConfig, testServiceDataElements, ref adt2IdtMappings, ref usedDataAccesses));
            neededRtePorts.AddRange(CreateOutputPorts(rteConfig, testServiceDataElements, ref adt2IdtMappings, ref usedDataAccesses));

            // Iterates over a copy because ports are removed from the same collection inside the
            // loop; ports are compared by reference.
            foreach (IPortPrototype port in new List<IPortPrototype>(rteSwcType.Ports.Elements))
            {
                if (!neededRtePorts.Contains(port))
                {
                    IPortInterface portInterface = port.GetInterface();
                    if (portInterface != null && !neededRtePorts.Any(p => p.GetInterface() == portInterface))
                    {
                        // A port's interface is deleted together with the port, unless a port
                        // that is still needed shares it (the enable ports share one).
                        portInterface.Delete();
                    }
                    // The port is removed from the component whether or not its interface was
                    // deleted.
                    rteSwcType.Ports.Remove(port);
                }
            }


            // Collects every receive-by-argument and send point that the port builders did not
            // record. Example: runnable A holds receive points r1 and r2 and send point s1, and
            // usedDataAccesses[A] holds r1 only; r2 and s1 are collected. A runnable with no entry
            // at all loses every such point.
            List<IVariableAccess> obsoleteDataAccesses = new List<IVariableAccess>();
            foreach (IRunnableEntity runnable in rteIb.Runnables.Elements)
            {
                IVariableAccess[] dataReceivePointsByArg = runnable.DataReceivePointByArguments.Elements;
                if (usedDataAccesses.ContainsKey(runnable))
                {
                    foreach (IVariableAccess dataAccess in dataReceivePointsByArg)
                    {
                        if (!usedDataAccesses[runnable].Contains(dataAccess))
                        {
                            obsoleteDataAccesses.Add(dataAccess);
                        }
                    }
                }
                else if (dataReceivePointsByArg.Length > 0)
                {
                    obsoleteDataAccesses.AddRange(dataReceivePointsByArg);
                }

                IVariableAccess[] dataSendPoints = runnable.DataSendPoints.Elements;
                if (usedDataAccesses.ContainsKey(runnable))
                {
                    foreach (IVariableAccess dataAccess in dataSendPoints)
                    {
                        if (!usedDataAccesses[runnable].Contains(dataAccess))
                        {
                            obsoleteDataAccesses.Add(dataAccess);
                        }
                    }
                }
                else if (dataSendPoints.Length > 0)
                {
                    obsoleteDataAccesses.AddRange(dataSendPoints);
                }


            }
            // Deletion is kept out of the scanning loop so the runnables' collections are not
            // changed while they are read.
            foreach(var dataAccess in obsoleteDataAccesses)
            {
                dataAccess.Delete();
            }

            // Create ADT <-> IDT mappings
            UpdateDataTypeMappingSet(rteIb, adt2IdtMappings);

            // The same rteConfig object is returned; callers see the changes made to it above.
            return rteConfig;
        }

        /// <summary>
        /// Resolves the ECU's root composition, creates or fetches the implementation for the
        /// module configuration, and derives behaviour, component type and prototype from it.
        /// SupportsMultipleInstantiation is reset to false on every call, overriding any earlier
        /// value.
        /// </summary>
        private ISwcImplementation CreateOrGetAtomicAndInternalBehaviorAndImplementation(IEcucValueCollection ecuConfiguration, IEcucModuleConfigurationValues automationModuleConfig)
        {
            rootSwc = AutomationHelper.GetEcuSoftwareComposition(ecuConfiguration);

            rteImpl = AutomationHelper.CreateOrGetImplementation(ecuConfiguration, automationModuleConfig, null);

            rteIb = rteImpl.BehaviorRef;
            rteIb.SupportsMultipleInstantiation = false;

            // The behaviour's parent is expected to be an atomic component type; when it is not,
            // rteSwcType and packageableElements stay null.
            rteSwcType = rteIb.Parent as IAtomicSwComponentType;
            if (null != rteSwcType)
            {
                // The component type's parent is cast to a package and its Elements are used
                // directly, so this branch needs the type to sit in a package.
                IARPackage parentPackage = rteSwcType.Parent as IARPackage;
                packageableElements = parentPackage.Elements;
            }
            else
            {
                packageableElements = null;
            }

            // The prototype of the component type in the root composition is reused or created; it
            // is the first context element of each instance reference the port builders write.
            rteSwcPrototype = AutomationHelper.CreateOrGetSwComponentPrototype(rootSwc, rteSwcType);
            return rteImpl;
        }

        /// <summary>
        /// Returns the referenced BSW implementation unchanged when it already has a behaviour.
        /// Otherwise it finds or creates, in packages from CreatePackageForBswElements, a module
        /// description named after the last segment of the definition path, keeps exactly one
        /// internal behaviour in it, and finds or creates an implementation pointing at that
        /// behaviour.
        /// </summary>
        private IBswImplementation CreateOrGetBswDecriptionAndInternalBehaviorAndImplementation(IEcucModuleConfigurationValues moduleConfiguration, IARPackage package = null)
        {
            IBswImplementation bswImpl = moduleConfiguration.ModuleDescriptionRef;

            if (bswImpl == null || bswImpl.BehaviorRef == null)
            {
                // Create internal behavior if needed
                IARPackage bswPackage = moduleConfiguration.CreatePackageForBswElements(package, typeof(IBswModuleDescription).Name, true);

                string defref = moduleConfiguration.DefinitionRefPath;
                string mdname;
                {
                    // Takes the text after the last '/': for a definition path /Defs/Rte the name
                    // is Rte. Without any '/', LastIndexOf gives -1 and the whole path is used.
                    mdname = defref.Substring(defref.LastIndexOf('/') + 1);
                }
                
                // Existing descriptions are searched among the package's elements, where new ones
                // are added, so one created on an earlier run is found here again.
                IBswModuleDescription bswMD = bswPackage.Elements.OfType<IBswModuleDescription>().FirstOrDefault(md => md.ShortName.Equals(mdname));
                if (bswMD == null)
                {
                    string name = bswPackage.CreateNewDefaultName(mdname, string.Empty);
                    bswMD = bswPackage.Elements.AddNewBswModuleDescription(name);
                }

                // The first existing behaviour is kept, so a second run reuses the one created
                // before instead of adding another.
                IBswInternalBehavior bswib = bswMD.InternalBehaviors.Elements.FirstOrDefault();
                if (bswib == null)
                {
                    // Create new BswInternalBehavior
                    string bswibName = DefaultBswInternalBehaviorPrefix + moduleConfiguration.ShortName;
                    bswibName = bswMD.CreateNewDefaultName(bswibName, string.Empty);
                    bswib = bswMD.InternalBehaviors.AddNew(bswibName);
                }

                // remove any other leftover behavior elements
                if(bswMD.InternalBehaviors.Count > 1)
                {
                    // Walks backwards so removals do not shift indices still to be visited.
                    // Example: three behaviours with the kept one first; index 2 and index 1 are
                    // removed, and index 0 matches IndexOf and stays.
                    for(int i=bswMD.InternalBehaviors.Count-1; i>=0; --i)
                    {
                        if(i != bswMD.InternalBehaviors.IndexOf(bswib))
                        {
                            bswMD.InternalBehaviors.Remove(bswMD.InternalBehaviors.ElementAt(i));
                        }
                    }
                }

                var implementationPackage = moduleConfiguration.CreatePackageForBswElements(package, typeof(IBswImplementation).Name, true);
                string implname = DefaultBswImplementationPrefix + moduleConfiguration.ShortName;
                // The implementation package is searched only when no implementation was
                // referenced: first for one already pointing at the kept behaviour, then for one
                // named BswImpl_<short name>. A referenced implementation without a behaviour is
                // reused as it is.
                if (bswImpl == null)
                {
                    bswImpl = implementationPackage.Elements.OfType<IBswImplementation>().FirstOrDefault(impl => bswib.Equals(impl.BehaviorRef)) ;
                    if(bswImpl == null)
                    {
                        bswImpl = implementationPackage.Elements.OfType<IBswImplementation>().FirstOrDefault(impl => implname.Equals(impl.ShortName));
                    }
                }
                if (bswImpl == null)
                {
                    // Created only when both searches failed; a new implementation is set to the C
                    // programming language.
                    bswImpl = implementationPackage.Elements.AddNewBswImplementation(bswMD.CreateNewDefaultName(implname, string.Empty));
                    bswImpl.ProgrammingLanguage = ProgramminglanguageEnum.c;
                }
                // Set in every repair path, which also fixes a referenced implementation whose
                // behaviour was missing.
                bswImpl.BehaviorRef = bswib;
            }

            return bswImpl;
        }

        // SwcBswMapping
        private ISwcBswMapping CreateBswSwcMappings(IEcucModuleConfigurationValues moduleConfiguration, IBswImplementation bswImplementation, ISwcImplementation swcImplementation, IARPackage package = null)
        {
            // An existing mapping is taken from the BSW implementation first, then from the SWC
            // implementation; a new one named SBM_<short name> is created only when neither has
            // one.
            ISwcBswMapping swcBswMapping = bswImplementation.SwcBswMappingRef ?? swcImplementation.SwcBswMappingRef;
            if (swcBswMapping == null)
            {
                IARPackage bswPackage = moduleConfiguration.CreatePackageForBswElements(package, typeof(ISwcBswMapping).Name, true);
                string mappingName = DefaultSwcBswMappingPrefix + moduleConfiguration.ShortName;

                mappingName = bswPackage.CreateNewDefaultName(mappingName, string.Empty);
                swcBswMapping = bswPackage.Elements.AddNewSwcBswMapping(mappingName);
            }

            // Add swc bsw mapping references
            bswImplementation.SwcBswMappingRef = swcBswMapping;
            // Both implementations and the mapping's two behaviour references are rewritten on
            // each call, so a mapping found on one side is linked to the other side too.
            swcImplementation.SwcBswMappingRef = swcBswMapping;
            swcBswMapping.BswBehaviorRef = bswImplementation.BehaviorRef;
            swcBswMapping.SwcBehaviorRef = swcImplementation.BehaviorRef;

            return swcBswMapping;

        }

        /// <summary>
        /// When intervention is enabled, ensures one runnable per service named after it, updates
        /// its symbol and timing, and keeps each service's runnable reference current; when
        /// disabled, clears those references. In both cases runnables not collected in runnableList
        /// are removed, which for a disabled configuration means all of them. Returns at once if no
        /// behaviour was resolved.
        /// </summary>
        private void CreateTestServiceRunnables(IRte_RteIntervention rteConfig)
        {
            if(rteIb == null)
            {
                return;
            }
            // Target resolution is deferred through a monitor disposed at the end of the using
            // block, so the renames and reference updates below happen under it; when the
            // behaviour has no domain entity the monitor stays null, which a using statement
            // accepts.
            var domainIb = (rteIb as IAutomationBaseInternal)?.Entity as DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior;
            DomainModel.AUTOSAR.AutosarTopLevelStructure.ITargetResolveMonitor resolveMonitor = null;
            if (domainIb != null)
            {
                resolveMonitor = ((IBaseElement)domainIb).GetProject().DelayTargetResolve();
            }
            using (resolveMonitor)
            {
                // Update runnables according to test services
                var runnableList = new List<IRunnableEntity>();

                if (rteConfig.RteIntervention.RteInterventionEnabled)
                {
                    // Existing runnables keyed by short name; ToDictionary throws if two runnables
                    // share a name. CreateRunnableEntity updates these entries when it replaces a
                    // runnable.
                    Dictionary<string, IRunnableEntity> knownRunnables = rteIb.Runnables.Elements.ToDictionary((o) => o.ShortName);

                    foreach (IRteInterventionService ts in rteConfig.RteIntervention.RteInterventionService)
                    {
                        string tsName = ts.GetName();

                        IRunnableEntity runnable;

                        // Four cases. With no reference, or one that no longer resolves, a fresh
                        // runnable is made. A resolved target with another name is renamed to the
                        // service name and the reference is rewritten to its new path. Otherwise
                        // the runnable is taken by the service name.
                        if (ts.RteInterventionServiceRunnableRef == null)
                        {
                            runnable = CreateRunnableEntity(knownRunnables, tsName, ts);
                        }
                        else
                        {
                            // The reference is resolved within the configuration and kept only
                            // when it is a domain referrable; anything else counts as unresolved.
                            var target = rteConfig.GetReferenceTarget(ts.RteInterventionServiceRunnableRef) as DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;
                            if (target == null)
                            {
                                runnable = CreateRunnableEntity(knownRunnables, tsName, ts);
                            }
                            else if (target.ShortName.Value != ts.GetName())
                            {
                                string oldShortName = target.ShortName.Value;
                                target.ShortName.Set(ts.GetName());
                                ts.RteInterventionServiceRunnableRef = target.AUTOSARPathName;
                                // The dictionary still holds the runnable under the name it had
                                // before the rename, so the old name is the lookup key.
                                runnable = knownRunnables[oldShortName];
                            }
                            else
                            {
                                runnable = knownRunnables[tsName];
                            }

                        }

                        // Update Runnable Entity
                        runnable.Symbol = "Rte_Ivs" + runnable.ShortName;
                        // Alongside the symbol set just above (a runnable named Speed gets
                        // Rte_IvsSpeed), each run resets the minimum start interval to 0 and
                        // allows concurrent invocation, overwriting earlier values.
                        runnable.MinimumStartInterval = 0.0;
                        runnable.CanBeInvokedConcurrently = true;

                        runnableList.Add(runnable);
                    }
                }
                else
                {
                    if (!rteConfig.RteIntervention.RteInterventionEnabled)
                    {
                        // Remove runnableref
                        foreach (IRteInterventionService ts in rteConfig.RteIntervention.RteInterventionService)
                        {
                            // With intervention disabled runnableList stays empty, so the loop
                            // below removes every runnable of the behaviour.
                            ts.RteInterventionServiceRunnableRef = null;
                        }
                    }
                }
                // Removes any runnable not produced for a service in this run, including ones
                // added by hand or left from deleted services.
                foreach (IRunnableEntity runnable in rteIb.Runnables.Elements)
                {
                    if (!runnableList.Contains(runnable))
                    {
                        rteIb.Runnables.Remove(runnable);
                    }
                }
            }
        }


        /// <summary>
        /// A runnable with the requested name is removed and replaced by a new one, so the result
        /// starts without data accesses; the dictionary and the service's runnable reference are
        /// pointed at the new runnable.
        /// </summary>
        private IRunnableEntity CreateRunnableEntity( Dictionary<string, IRunnableEntity> existingRunnables, string tsName, IRteInterventionService ts)
        {
            IRunnableEntity runnable;
            if (existingRunnables.TryGetValue(tsName, out runnable))
            {
                existingRunnables.Remove(tsName);
                rteIb.Runnables.Remove(runnable);
            }

            // Create new RunnableEntity
            runnable = rteIb.Runnables.AddNew(tsName);
            existingRunnables.Add(tsName, runnable);
            ts.RteInterventionServiceRunnableRef = runnable.AUTOSARPathName;

            return runnable;
        }


        /// <summary>
        /// When intervention is disabled, clears each enable's data element and DAP signal
        /// references and returns an empty list, so the caller removes all enable ports. Otherwise
        /// it builds one R-port for each enable that some service references and whose input mode
        /// is not Value, and adds a receive point for its data element to each referencing
        /// service's runnable.
        /// </summary>
        private IEnumerable<IPortPrototype>
               CreateEnablePorts(
                   IRte_RteIntervention rteConfig,
                   Dictionary<IRteInterventionService, List<DataElement>> testServiceDataElements,
                   ref Dictionary<IApplicationDataType, IImplementationDataType> adt2IdtMapping,
                   ref Dictionary<IRunnableEntity, List<IVariableAccess>> usedDataAccesses)
        {
            var neededPortList = new List<IPortPrototype>();

            if (!rteConfig.RteIntervention.RteInterventionEnabled)
            {
                foreach (IRteInterventionServiceEnable ts in rteConfig.RteIntervention.RteInterventionServiceEnable)
                {
                    DeleteObsoleteEnableDataElementRef(ts);
                    DeleteObsoleteEnableDapSignalRef(ts);
                }
                return neededPortList;
            }

            Dictionary<IRteInterventionServiceEnable, List<string>> activeEnables = new Dictionary<IRteInterventionServiceEnable, List<string>>();
            // Maps each referenced enable to the names of the services using it, without
            // duplicates. Example: services A and B both refer to enable E, giving E -> [A, B].
            // References that do not resolve to an enable are ignored, and enables no service
            // refers to get no port and keep their references.
            foreach (var ts in rteConfig.RteIntervention.RteInterventionService.Where(t => !string.IsNullOrEmpty(t.RteInterventionServiceEnableRef)))
            {
                IRteInterventionServiceEnable enable = rteConfig.GetReferenceTarget(ts.RteInterventionServiceEnableRef) as IRteInterventionServiceEnable;
                if (enable != null)
                {
                    if (!activeEnables.ContainsKey(enable))
                    {
                        activeEnables.Add(enable, new List<string>());
                    }
                    if (!activeEnables[enable].Contains(ts.GetName()))
                    {
                        activeEnables[enable].Add(ts.GetName());
                    }
                }
            }

            foreach (IRteInterventionServiceEnable enableService in rteConfig.RteIntervention.RteInterventionServiceEnable)
            {
                if (activeEnables.ContainsKey(enableService))
                {
                    // In Value mode the enable needs no port: its data element reference is
                    // cleared, and since no port is listed, the caller removes any port made for
                    // it earlier.
                    if (enableService.RteInterventionServiceEnableInput == EnumRteInterventionServiceEnableInput.EnumRteInterventionServiceEnableInput_Value)
                    {
                        if (enableService.DataElementRef != null)
                        {
                            // Remove dataelementref object
                            enableService.DataElementRef = null;
                        }
                        continue;
                    }


                    // Any mode other than DAP signal drops the DAP signal reference; the port is
                    // built both in DAP signal mode and in the remaining modes.
                    if (enableService.RteInterventionServiceEnableInput != EnumRteInterventionServiceEnableInput.EnumRteInterventionServiceEnableInput_Dapsignal)
                    {
                        if (enableService.DapSignalRef != null)
                        {
                            enableService.DapSignalRef = null;
                        }
                    }

                    string enablePortName = RteInterventionHelper.GetInterventionServiceEnableInputName(rteConfig, enableService);
                    // Port and interface names in this file all go through ShortenBswName with the
                    // argument 128.
                    enablePortName = ElementNameHelper.ShortenBswName(enablePortName, 128);

                    DomainModel.AUTOSAR.SWComponentTemplate.Components.IPortPrototype portValue = null;
                    // An existing data element reference is resolved to the port it runs through;
                    // that port is reused under its current short name and renamed to the computed
                    // name, so renaming a service renames its port instead of adding a new one.
                    if (!string.IsNullOrEmpty(enableService.DataElementRef))
                    {
                        portValue = GetPortPrototypeByInstanceRef(rteConfig, enableService.DataElementRef);
                    }
                    IRPortPrototype rPort;
                    if (portValue == null)
                    {
                        // Item finds a port by name; if none exists, or it is not an R-port, a new
                        // R-port with that name is added.
                        rPort = rteSwcType.Ports.Item(enablePortName) as IRPortPrototype ?? rteSwcType.Ports.AddNewRPortPrototype(enablePortName);
                        neededPortList.Add(rPort);
                    }
                    else
                    {
                        rPort = rteSwcType.Ports.Item(portValue.ShortName.Value) as IRPortPrototype ?? rteSwcType.Ports.AddNewRPortPrototype(portValue.ShortName.Value);
                        if (!string.Equals(rPort.ShortName, enablePortName))
                        {
                            rPort.ShortName = enablePortName;
                        }
                        neededPortList.Add(rPort);
                    }

                    // CreateOrGetInterface finds IF_RteIvsEnable in the package by name, so all
                    // enable ports end up typed by one interface; this is the case the caller's
                    // interface-sharing check protects.
                    ISenderReceiverInterface enableInterface = CreateOrGetInterface(rPort, "IF_RteIvsEnable");
                    // The shared interface is trimmed to its first data element, created as enable
                    // when missing; it is then typed as boolean and made read-write for
                    // calibration.
                    IVariableDataPrototype enableData = CreateOrUpdateEnableDataElement(enableInterface, "enable");
                    enableData.TypeTref = CreateOrGetBooleanType();
                    enableData.GetOrCreateSwDataDefProps().SwCalibrationAccess = SwCalibrationAccessEnum.readWrite;

                    // A nonqueued receiver com spec is added only when the port has none, so
                    // existing com specs stay as they are.
                    if (!rPort.RequiredComSpecs.Elements.Any())
                    {
                        rPort.RequiredComSpecs.AddNewNonqueuedReceiverComSpec().DataElementRef = enableData;
                    }

                    if (enableData.InitValue == null)
                    {
                        // An initial value of 0 is set only when none exists, which keeps a value
                        // set earlier.
                        enableData.SetNewInitValueNumericalValueSpecification().SetNewValue().SetValue(0d);
                    }


                    // Rewritten on each run as an instance reference through the component
                    // prototype and the port to the data element; the next run resolves this
                    // reference to find the port again.
                    enableService.DataElementRef = InstanceRefHelper.CreateAF(new IReferrable[] { rteSwcPrototype, rPort }, enableData);


                    foreach (string runnableName in activeEnables[enableService])
                    {
                        // Runnables carry the service's name, as CreateTestServiceRunnables
                        // ensured, so the name recorded in activeEnables selects the runnable.
                        IRunnableEntity runnable = rteIb.Runnables.Item(runnableName);

                        IVariableAccess foundVariableAccess = null;

                        // Reuses a receive point that already addresses this port and data
                        // element, or adds one; either way it is recorded in usedDataAccesses so
                        // the caller's cleanup keeps it.
                        foreach (var variableAccess in runnable.DataReceivePointByArguments.Elements)
                        {
                            var accessedVariable = variableAccess.AccessedVariable;
                            if (accessedVariable != null && accessedVariable.AutosarVariableIref != null &&
                                accessedVariable.AutosarVariableIref.PortPrototypeRef == rPort &&
                                accessedVariable.AutosarVariableIref.TargetDataPrototypeRef == enableData)
                            {
                                foundVariableAccess = variableAccess;
                                break;
                            }
                        }

                        if (foundVariableAccess == null)
                        {
                            foundVariableAccess = runnable.DataReceivePointByArguments.AddNew(null);
                            IVariableInAtomicSWCTypeInstanceRef variableIref = foundVariableAccess.SetNewAccessedVariable().SetNewAutosarVariableIref();
                            variableIref.PortPrototypeRef = rPort;
                            variableIref.TargetDataPrototypeRef = enableData;
                        }
                        if (!usedDataAccesses.ContainsKey(runnable))
                        {
                            usedDataAccesses.Add(runnable, new List<IVariableAccess>());
                        }
                        usedDataAccesses[runnable].Add(foundVariableAccess);
                    }
                }
            }


            return neededPortList;
        }


        /// <summary>
        /// Returns the interface's first data element and removes all others from the end
        /// backwards. Example with three elements: indices 2 and 1 are removed and 0 is returned.
        /// An empty interface gets one element with the given name.
        /// </summary>
        private IVariableDataPrototype CreateOrUpdateEnableDataElement(ISenderReceiverInterface portInterface, string defaultElementName)
        {
            IVariableDataPrototype de;
            if (portInterface.DataElements.Count == 0)
            {
                de = portInterface.DataElements.AddNew(defaultElementName);
            }
            else
            {
                de = portInterface.DataElements.Elements[0];
                for (int i = portInterface.DataElements.Count - 1; i > 0; --i)
                {
                    portInterface.DataElements.RemoveAt(i);
                }
            }
            return de;
        }

        /// <summary>
        /// Prefers the sender-receiver interface already on the port. Otherwise it reuses one of
        /// that name from packageableElements and attaches it, or creates one on the port, names it
        /// and marks it as a service interface. A non-sender-receiver interface on the port counts
        /// as none.
        /// </summary>
        private ISenderReceiverInterface CreateOrGetInterface(IPortPrototype portPrototype, string defaultInterfaceName)
        {
            ISenderReceiverInterface portInterface = portPrototype.GetInterface() as ISenderReceiverInterface;

            if (portInterface == null)
            {
                portInterface = packageableElements.SenderReceiverInterfaces.FirstOrDefault(pif => pif.ShortName.Equals(defaultInterfaceName, StringComparison.InvariantCulture));
                if (portInterface == null)
                {
                    portInterface = portPrototype.SetNewSenderReceiverInterface();
                    portInterface.ShortName = defaultInterfaceName;
                    IBoolean isService = portInterface.SetNewIsService();
                    isService.SetValue(true);
                }
                else
                {
                    portPrototype.SetSenderReceiverInterface(portInterface);
                }
            }

            return portInterface;
        }

        private const string AutosarPlatformBaseTypesPath = "/AUTOSAR_Platform/BaseTypes/";
        /// <summary>
        /// Looks up a base type under /AUTOSAR_Platform/BaseTypes/&lt;name&gt;, so boolean is
        /// looked up as /AUTOSAR_Platform/BaseTypes/boolean. If it is absent, both platform
        /// templates are imported into the active project and the lookup is repeated once, then the
        /// automation wrapper of whatever was found is returned.
        /// </summary>
        private ISwBaseType GetBaseType(string baseTypeShortName)
        {
            var autosarProject =  ProjectManagerComponentAccess.ProjectManager.ActiveProject;
            var baseTypePath = AutosarPlatformBaseTypesPath + baseTypeShortName;
            var baseType =  autosarProject.GetElementsByArPath(baseTypePath, '/').FirstOrDefault() as DomainModel.AUTOSAR.AsamHdo.BaseTypes.ISwBaseType;
            if(baseType == null)
            {
                // import it
                var importSettings = AutosarSerializerComponentAccess.AutosarSerializer.GetNewImportSettings();
                importSettings.FilePaths = new string[] { AutosarPlatformTemplatePath, AutosarGenDefTemplatePath };
                AutosarSerializerComponentAccess.AutosarSerializer.ImportElements(importSettings);

                baseType = autosarProject.GetElementsByArPath(baseTypePath, '/').FirstOrDefault() as DomainModel.AUTOSAR.AsamHdo.BaseTypes.ISwBaseType;
            }
            return AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(baseType) as ISwBaseType;
        }

        /// <summary>
        /// Finds or adds an implementation data type named boolean in the component's package and,
        /// on every call, resets its category, type emitter and base type, so manual edits to these
        /// are overwritten.
        /// </summary>
        private IImplementationDataType CreateOrGetBooleanType()
        {
            IImplementationDataType impData = packageableElements.ImplementationDataTypes.FirstOrDefault(idt => idt.ShortName.Equals("boolean", StringComparison.InvariantCulture))
                                              ?? packageableElements.AddNewImplementationDataType("boolean");
            impData.Category = "VALUE";
            impData.TypeEmitter = "Platform_Types.h";
            impData.BaseType = GetBaseType("boolean");
            return impData;
        }

        /// <summary>
        /// Works like CreateOrGetBooleanType for uint8; CreateOrUpdatePortDataElement uses it for
        /// data elements that report a StdReturn return.
        /// </summary>
        private IImplementationDataType CreateOrGetUint8Type()
        {
            IImplementationDataType impData = packageableElements.ImplementationDataTypes.FirstOrDefault(idt => idt.ShortName.Equals("uint8", StringComparison.InvariantCulture))
                                              ?? packageableElements.AddNewImplementationDataType("uint8");
            impData.Category = "VALUE";
            impData.TypeEmitter = "Platform_Types.h";
            impData.BaseType = GetBaseType("uint8");
            return impData;
        }

        /// <summary>
        /// For each service, either clears stale references or builds an R-port with a data element
        /// and a receive point in the service's runnable. Disabled intervention, no intervention
        /// point reference or no input choice clear both data element and DAP signal references.
        /// Input None clears only data element references. Dap clears DAP signal references and
        /// then builds, and any other choice keeps them and builds.
        /// </summary>
        private IEnumerable<IPortPrototype>
           CreateInputPorts(
               IRte_RteIntervention rteConfig,
               Dictionary<IRteInterventionService, List<DataElement>> testServiceDataElements,
               ref Dictionary<IApplicationDataType, IImplementationDataType> adt2IdtMapping,
               ref Dictionary<IRunnableEntity, List<IVariableAccess>> usedDataAccesses)
        {
            var neededPortList = new List<IPortPrototype>();

            foreach (IRteInterventionService ts in rteConfig.RteIntervention.RteInterventionService)
            {
                if (!rteConfig.RteIntervention.RteInterventionEnabled)
                {
                    DeleteObsoleteInputDataElementRef(ts);
                    DeleteObsoleteInputDapSignalRef(ts);
                }
                else if (ts.RteInterventionPointRef == null || ts.RteInterventionPointRef.Count == 0)
                {
                    DeleteObsoleteInputDataElementRef(ts);
                    DeleteObsoleteInputDapSignalRef(ts);
                }
                else if (ts.RteInterventionServiceInput.NullableChoiceRteInterventionServiceInput == null)
                {
                    DeleteObsoleteInputDataElementRef(ts);
                    DeleteObsoleteInputDapSignalRef(ts);
                }
                else if (ts.RteInterventionServiceInput.NullableChoiceRteInterventionServiceInput.Value == EnumRteInterventionServiceInput.None)
                {
                    DeleteObsoleteInputDataElementRef(ts);

                }
                else
                {
                    if (ts.RteInterventionServiceInput.NullableChoiceRteInterventionServiceInput.Value == EnumRteInterventionServiceInput.Dap)
                    {
                        DeleteObsoleteInputDapSignalRef(ts);
                    }

                    IVariableDataPrototype dataPrototype = null;
                    IRPortPrototype rPort = null;


                    // set interface

                    string portName = RteInterventionHelper.GetInterventionServiceInputName(rteConfig, ts);
                    portName = ElementNameHelper.ShortenBswName(portName, 128);

                    DomainModel.AUTOSAR.SWComponentTemplate.Components.IPortPrototype portValue = null;
                    // An existing port is reused only when the service has exactly one service
                    // port carrying a reference; with two or more, the port is looked up or
                    // created by name.
                    if (ts.RteInterventionServiceInput.RteServicePort.Count == 1
                        && !string.IsNullOrEmpty(ts.RteInterventionServiceInput.RteServicePort[0].DataElementRef))
                    {
                        portValue = GetPortPrototypeByInstanceRef(rteConfig, ts.RteInterventionServiceInput.RteServicePort[0].DataElementRef);
                    }
                    if (portValue == null)
                    {
                        rPort = rteSwcType.Ports.Item(portName) as IRPortPrototype ?? rteSwcType.Ports.AddNewRPortPrototype(portName);
                        neededPortList.Add(rPort);

                        // Returns null when the service has no collected data elements; the port
                        // is still listed as needed, but no receive point or service port
                        // reference is written.
                        dataPrototype = CreateOrUpdatePortDataElement(ts, testServiceDataElements, rPort, InterfaceType.Required, ref adt2IdtMapping);
                    }
                    else
                    {
                        // If the referenced port is not an R-port on the component, rPort is null
                        // and nothing is listed or built for this service in this run.
                        rPort = rteSwcType.Ports.Item(portValue.ShortName.Value) as IRPortPrototype;
                        if (rPort != null)
                        {
                            rPort.ShortName = portName;
                            neededPortList.Add(rPort);

                            dataPrototype = CreateOrUpdatePortDataElement(ts, testServiceDataElements, rPort, InterfaceType.Required, ref adt2IdtMapping);
                        }

                    }
                    if (dataPrototype != null && rteIb != null)
                    {
                        // The runnable is looked up by the service name, which
                        // CreateTestServiceRunnables gave it.
                        IRunnableEntity runnable = rteIb.Runnables.Item(ts.GetName());

                        ///// FIND EXISTING DataReceivePoint
                        IVariableAccess foundVariableAccess = null;

                        foreach (var variableAccess in runnable.DataReceivePointByArguments.Elements)
                        {
                            var accessedVariable = variableAccess.AccessedVariable;
                            if (accessedVariable != null && accessedVariable.AutosarVariableIref != null &&
                                accessedVariable.AutosarVariableIref.PortPrototypeRef == rPort &&
                                accessedVariable.AutosarVariableIref.TargetDataPrototypeRef == dataPrototype)
                            {
                                foundVariableAccess = variableAccess;
                                break;
                            }
                        }

                        if (foundVariableAccess == null)
                        {
                            foundVariableAccess = runnable.DataReceivePointByArguments.AddNew(null);
                            IVariableInAtomicSWCTypeInstanceRef variableIref = foundVariableAccess.SetNewAccessedVariable().SetNewAutosarVariableIref();
                            variableIref.PortPrototypeRef = rPort;
                            variableIref.TargetDataPrototypeRef = dataPrototype;
                        }
                        if (!usedDataAccesses.ContainsKey(runnable))
                        {
                            usedDataAccesses.Add(runnable, new List<IVariableAccess>());
                        }
                        usedDataAccesses[runnable].Add(foundVariableAccess);

                        // The first service port is reused, or one named RteReceiverPort is added
                        // when the list is empty, and its reference is set to the port's data
                        // element through the component prototype.
                        IRteServicePort rteServicePort = (ts.RteInterventionServiceInput.RteServicePort.Count == 0)
                                                               ? ts.RteInterventionServiceInput.RteServicePort.AddNew("RteReceiverPort")
                                                               : ts.RteInterventionServiceInput.RteServicePort[0];

                        rteServicePort.DataElementRef = InstanceRefHelper.CreateAF(new IReferrable[] { rteSwcPrototype, rPort }, dataPrototype);
                    }
                }
            }

            return neededPortList;
        }

        /// <summary>
        /// Output counterpart of CreateInputPorts: builds P-ports, send points in the service's
        /// runnable and output service ports named RteSenderPort. It follows the same clearing
        /// rules per output choice, leaving each clearing case through an early continue.
        /// </summary>
        private IEnumerable<IPortPrototype>
            CreateOutputPorts(IRte_RteIntervention rteConfig,
                Dictionary<IRteInterventionService, List<DataElement>> testServiceDataElements,
                ref Dictionary<IApplicationDataType, IImplementationDataType> adt2IdtMapping,
                ref Dictionary<IRunnableEntity, List<IVariableAccess>> usedDataAccesses)
        {
            var neededPortList = new List<IPortPrototype>();

            // create Ports for Output
            foreach (IRteInterventionService ts in rteConfig.RteIntervention.RteInterventionService)
            {
                // REQ: if disabled remove output
                if (!rteConfig.RteIntervention.RteInterventionEnabled)
                {
                    DeleteObsoleteOutputDataElementRef(ts);
                    DeleteObsoleteOutputDapSignalRef(ts);
                    continue;
                }

                // DELETE: no ref
                if (ts.RteInterventionPointRef == null || ts.RteInterventionPointRef.Count == 0)
                {
                    DeleteObsoleteOutputDataElementRef(ts);
                    DeleteObsoleteOutputDapSignalRef(ts);
                    continue;
                }


                // DELETE: no output?
                if (ts.RteInterventionServiceOutput.NullableChoiceRteInterventionServiceOutput == null)
                {
                    DeleteObsoleteOutputDataElementRef(ts);
                    DeleteObsoleteOutputDapSignalRef(ts);
                    continue;
                }

                // DELETE: no output
                if (ts.RteInterventionServiceOutput.NullableChoiceRteInterventionServiceOutput.Value == EnumRteInterventionServiceOutput.None)
                {
                    DeleteObsoleteOutputDataElementRef(ts);
                    continue;
                }

                if (ts.RteInterventionServiceOutput.NullableChoiceRteInterventionServiceOutput.Value == EnumRteInterventionServiceOutput.Dap)
                {
                    DeleteObsoleteOutputDapSignalRef(ts);
                }

                // CREATE
                {
                    IVariableDataPrototype dataPrototype = null;
                    IPPortPrototype pPort = null;

                    // set interface

                    string portName = RteInterventionHelper.GetInterventionServiceOutputName(rteConfig, ts);
                    portName = ElementNameHelper.ShortenBswName(portName, 128);

                    DomainModel.AUTOSAR.SWComponentTemplate.Components.IPortPrototype portValue = null;
                    // As for inputs, a referenced port is reused only when exactly one output
                    // service port holds a reference.
                    if (ts.RteInterventionServiceOutput.RteServicePort.Count == 1 &&
                        !string.IsNullOrEmpty(ts.RteInterventionServiceOutput.RteServicePort[0].DataElementRef))
                    {
                        portValue = GetPortPrototypeByInstanceRef(rteConfig, ts.RteInterventionServiceOutput.RteServicePort[0].DataElementRef);
                    }
                    if (portValue == null)
                    {
                        pPort = rteSwcType.Ports.Item(portName) as IPPortPrototype ?? rteSwcType.Ports.AddNewPPortPrototype(portName);
                        neededPortList.Add(pPort);

                        dataPrototype = CreateOrUpdatePortDataElement(ts, testServiceDataElements, pPort, InterfaceType.Provided, ref adt2IdtMapping);
                    }
                    else
                    {
                        // Null when the referenced port is not a P-port on the component; the
                        // service then gets nothing in this run.
                        pPort = rteSwcType.Ports.Item(portValue.ShortName.Value) as IPPortPrototype;
                        if (pPort != null)
                        {
                            pPort.ShortName = portName;
                            neededPortList.Add(pPort);

                            dataPrototype = CreateOrUpdatePortDataElement(ts, testServiceDataElements, pPort, InterfaceType.Provided, ref adt2IdtMapping);
                        }
                    }


                    // Attach DataElementRef to TestService
                    if (dataPrototype != null && rteIb != null)
                    {
                        IRunnableEntity runnable = rteIb.Runnables.Item(ts.GetName());


                        ///// FIND EXISTING DataSendPoint
                        IVariableAccess foundVariableAccess = null;

                        // The search runs over send points instead of receive points; matching and
                        // recording work as for inputs.
                        foreach (var variableAccess in runnable.DataSendPoints.Elements)
                        {
                            var accessedVariable = variableAccess.AccessedVariable;
                            if (accessedVariable != null &&
                                accessedVariable.AutosarVariableIref != null &&
                                accessedVariable.AutosarVariableIref.PortPrototypeRef == pPort &&
                                accessedVariable.AutosarVariableIref.TargetDataPrototypeRef == dataPrototype)
                            {
                                foundVariableAccess = variableAccess;
                                break;
                            }
                        }

                        if (foundVariableAccess == null)
                        {
                            foundVariableAccess = runnable.DataSendPoints.AddNew(null);
                            IVariableInAtomicSWCTypeInstanceRef variableIref = foundVariableAccess.SetNewAccessedVariable().SetNewAutosarVariableIref();
                            variableIref.PortPrototypeRef = pPort;
                            variableIref.TargetDataPrototypeRef = dataPrototype;
                        }

                        if (!usedDataAccesses.ContainsKey(runnable))
                        {
                            usedDataAccesses.Add(runnable, new List<IVariableAccess>());
                        }
                        usedDataAccesses[runnable].Add(foundVariableAccess);

                        IRteServicePort1 rteServicePort = (ts.RteInterventionServiceOutput.RteServicePort.Count == 0)
                                                               ? ts.RteInterventionServiceOutput.RteServicePort.AddNew("RteSenderPort")
                                                               : ts.RteInterventionServiceOutput.RteServicePort[0];

                        rteServicePort.DataElementRef = InstanceRefHelper.CreateAF(new IReferrable[] { rteSwcPrototype, pPort }, dataPrototype);
                    }
                }
            }

            return neededPortList;
        }

        /// <summary>
        /// Clears the data element reference of each output service port but keeps the service port
        /// entries, which a later run reuses through index 0.
        /// </summary>
        private void DeleteObsoleteOutputDataElementRef(IRteInterventionService ts)
        {
            if (ts.RteInterventionServiceOutput != null && ts.RteInterventionServiceOutput.RteServicePort != null)
            {
                for (int i = 0; i < ts.RteInterventionServiceOutput.RteServicePort.Count; i++)
                {
                    ts.RteInterventionServiceOutput.RteServicePort[i].DataElementRef = null;
                }
            }
        }

        /// <summary>
        /// Clears the DAP signal reference of each output data access point; a null output or
        /// collection is skipped.
        /// </summary>
        private void DeleteObsoleteOutputDapSignalRef(IRteInterventionService ts)
        {
            if (ts.RteInterventionServiceOutput != null && ts.RteInterventionServiceOutput.DataAccessPoint != null)
            {
                for (int i = 0; i < ts.RteInterventionServiceOutput.DataAccessPoint.Count; i++)
                {
                    ts.RteInterventionServiceOutput.DataAccessPoint[i].DapSignalRef = null;
                }
            }
        }


        /// <summary>
        /// Input counterpart of DeleteObsoleteOutputDataElementRef, with the same null checks.
        /// </summary>
        private void DeleteObsoleteInputDataElementRef(IRteInterventionService ts)
        {
            if (ts.RteInterventionServiceInput != null && ts.RteInterventionServiceInput.RteServicePort != null)
            {
                for (int i = 0; i < ts.RteInterventionServiceInput.RteServicePort.Count; i++)
                {
                    ts.RteInterventionServiceInput.RteServicePort[i].DataElementRef = null;
                }
            }
        }

        /// <summary>
        /// Input counterpart of DeleteObsoleteOutputDapSignalRef, with the same null checks.
        /// </summary>
        private void DeleteObsoleteInputDapSignalRef(IRteInterventionService ts)
        {
            if (ts.RteInterventionServiceInput != null && ts.RteInterventionServiceInput.DataAccessPoint != null)
            {
                for (int i = 0; i < ts.RteInterventionServiceInput.DataAccessPoint.Count; i++)
                {
                    ts.RteInterventionServiceInput.DataAccessPoint[i].DapSignalRef = null;
                }
            }
        }

        /// <summary>
        /// A null enable is skipped; only the reference is cleared, and the enable entry stays.
        /// </summary>
        private void DeleteObsoleteEnableDataElementRef(IRteInterventionServiceEnable ts)
        {
            if(ts != null)
            {
                ts.DataElementRef = null;
            }
        }

        private void DeleteObsoleteEnableDapSignalRef(IRteInterventionServiceEnable  ts)
        {
            if (ts != null)
            {
                ts.DapSignalRef = null;
            }
        }


        /// <summary>
        /// Records a type pair only for application data types. It follows the data element's
        /// variable access to its runnable, behaviour and component type, and asks that component
        /// for the implementation type. A missing link anywhere in that chain, or a type already
        /// recorded, adds nothing, so the first pair found for a type wins.
        /// </summary>
        private void AddMapping(DataElement dataElement, ref Dictionary<IApplicationDataType, IImplementationDataType> adt2idtMappings)
        {
            IApplicationDataType adt = dataElement.DataType as IApplicationDataType;
            if (adt != null)
            {
                // get runnable
                IRunnableEntity runnable = dataElement.VariableAccess?.Parent as IRunnableEntity;
                if (runnable != null)
                {
                    ISwcInternalBehavior ib = runnable.Parent as ISwcInternalBehavior;
                    if (ib != null)
                    {
                        ISwComponentType componentType = ib.Parent as ISwComponentType;
                        if (componentType != null)
                        {
                            if (!adt2idtMappings.ContainsKey(adt))
                            {
                                // The component owning the accessed runnable supplies the
                                // implementation type, and it need not be the component built
                                // here.
                                IImplementationDataType idt = componentType.GetImplementationDataTypeForApplicationDataType(adt);
                                adt2idtMappings.Add(adt, idt);
                            }
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Brings the Rte mapping set in line with the needed pairs. Maps without an application
        /// type, maps for types no longer needed, and maps repeating a type path already seen are
        /// marked obsolete. Each needed pair then updates its surviving map or gets a new one, and
        /// obsolete maps are deleted last. Example: maps for /T/A, /T/A and /T/B with only /T/A
        /// needed keep the first /T/A map and delete the other two.
        /// </summary>
        private void UpdateDataTypeMappingSet(ISwcInternalBehavior swcIb, Dictionary<IApplicationDataType, IImplementationDataType> neededAdt2IdtMappings)
        {
            IDataTypeMappingSet dtms = AutomationHelper.CreateOrGetDataTypeMappingSet(swcIb, null, "Rte");

            Dictionary<string, IDataTypeMap> existingMaps = new Dictionary<string, IDataTypeMap>();
            List<IDataTypeMap> obsoleteMaps = new List<IDataTypeMap>();
            foreach (IDataTypeMap map in dtms.DataTypeMaps.Elements)
            {
                if (map.ApplicationDataTypeRef == null)
                {
                    obsoleteMaps.Add(map);
                }
                else if (!MappingByPathExist(neededAdt2IdtMappings, map.ApplicationDataTypeRef.AUTOSARPathName))
                {
                    obsoleteMaps.Add(map);
                }
                else if (existingMaps.ContainsKey(map.ApplicationDataTypeRef.AUTOSARPathName))
                {
                    obsoleteMaps.Add(map);
                }
                else
                {
                    existingMaps.Add(map.ApplicationDataTypeRef.AUTOSARPathName, map);
                }
            }
            foreach (var pair in neededAdt2IdtMappings)
            {
                string adtPath = pair.Key.AUTOSARPathName;
                if (!existingMaps.TryGetValue(adtPath, out IDataTypeMap map))
                {
                    map = dtms.DataTypeMaps.AddNew();
                    map.ApplicationDataTypeRef = pair.Key;
                }
                // The implementation type is rewritten for existing maps too, so a changed pair
                // replaces the old target.
                map.ImplementationDataTypeRef = pair.Value;
            }

            // cleanup
            foreach (IDataTypeMap map in obsoleteMaps)
            {
                map.Delete();
            }
        }

        /// <summary>
        /// Linear search over the needed types that matches by AUTOSAR path, with an
        /// invariant-culture comparison, instead of by object.
        /// </summary>
        private bool MappingByPathExist(Dictionary<IApplicationDataType, IImplementationDataType> adt2IdtMappings,string adtPath)
        {
            foreach (IApplicationDataType adt in adt2IdtMappings.Keys)
            {
                if (string.Equals(adt.AUTOSARPathName, adtPath, System.StringComparison.InvariantCulture))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Chooses the fallback data element name: Required gives input, Provided gives output.
        /// </summary>
        enum InterfaceType
        {
            Required = 0,
            Provided = 1,
        }

        /// <summary>
        /// Returns null when the service has no data elements or no sender-receiver interface can
        /// be obtained. Otherwise it ensures the port has a service sender-receiver interface named
        /// IF_&lt;port name&gt;, reuses or creates its first data element, resets its policies and
        /// calibration access, types it from the first collected element, and records its type pair
        /// for the mapping set.
        /// </summary>
        private IVariableDataPrototype CreateOrUpdatePortDataElement(IRteInterventionService ts,
                                                                    Dictionary<IRteInterventionService, List<DataElement>> dataElements,
                                                                    IPortPrototype portValue,
                                                                    InterfaceType interfaceType,
                                                                    ref Dictionary<IApplicationDataType, IImplementationDataType> adt2IdtMappings)
        {
            if (!dataElements.ContainsKey(ts) || dataElements[ts].Count == 0)
            {
                // no data elements -> nothing has to be done
                return null;
            }

            IVariableDataPrototype de;
            List<DataElement> dataElementList = dataElements[ts];

            // get or create srif
            IPortInterface portInterface = portValue.GetInterface();
            ISenderReceiverInterface srIf = null;
            // A missing or non-sender-receiver interface is replaced by a new one created on the
            // port.
            if (portInterface == null || !(portInterface is ISenderReceiverInterface))
            {
                srIf = portValue.SetNewSenderReceiverInterface();
                if (srIf == null)
                {
                    return null;
                }
                // For a port named Speed the interface is IF_Speed, then shortened with the
                // argument 128.
                srIf.ShortName = ElementNameHelper.ShortenBswName(GetInterfaceName(portValue.ShortName),128);
                IBoolean isService = srIf.SetNewIsService();
                isService.SetValue(true);
            }
            else
            {
                srIf = portValue.GetInterface() as ISenderReceiverInterface;
                if (srIf == null)
                {
                    return null;
                }

                string newShortName = ElementNameHelper.ShortenBswName(GetInterfaceName(portValue.ShortName),128);
                // Renamed only when the ordinal comparison differs, so the interface follows
                // renames of its port.
                if (string.CompareOrdinal(srIf.ShortName, newShortName) != 0)
                {
                    srIf.ShortName = newShortName;
                }

                // SetNewIsService is called on existing interfaces too, so the flag is set afresh
                // on each run.
                IBoolean isService = srIf.SetNewIsService();
                isService.SetValue(true);
            }



            // An existing first element keeps its name; the collected names only shape the name of
            // a new element.
            de = srIf.DataElements.Elements.FirstOrDefault();
            if (de == null)
            {
                de = CreateNewDataElement(interfaceType, dataElementList, srIf);
            }

            UpdateDataElementProperties(de);
            CreateOrGetAndUpdateSwDataDefProps(de);

            // Only the first collected data element decides the type and the data type mapping.
            DataElement dataElement = dataElementList.FirstOrDefault();
            // The list was checked to be non-empty at entry, so an element is present. A StdReturn
            // return types the element as uint8; otherwise the collected data type is used.
            if (dataElement.HasStdReturnReturn)
            {
                de.TypeTref = CreateOrGetUint8Type();
                
            }
            else
            {
                de.TypeTref = dataElement.DataType;
            }

            // Called even when the type was set to uint8; AddMapping records only application data
            // types.
            AddMapping(dataElement, ref adt2IdtMappings);

            return de;
        }

        private static void CreateOrGetAndUpdateSwDataDefProps(IVariableDataPrototype de)
        {
            de.GetOrCreateSwDataDefProps().SwCalibrationAccess = SwCalibrationAccessEnum.readWrite;
        }

        /// <summary>
        /// Sets the standard implementation policy and leaves the parent interface with an
        /// invalidation policy for this element, set to dontInvalidate. Policies that refer to
        /// other elements of the interface are removed, and one is added when none refers to this
        /// element.
        /// </summary>
        private static void UpdateDataElementProperties(IVariableDataPrototype de)
        {
            de.SwImplPolicy = SwImplPolicyEnum.standard;
            List<IInvalidationPolicy> obsoleteInvalidationPolicies = new List<IInvalidationPolicy>();

            ISenderReceiverInterface parentInterface = de.Parent as ISenderReceiverInterface;
            if (parentInterface != null)
            {
                IInvalidationPolicy ownedInvalidationPolicy = null;
                foreach (IInvalidationPolicy invalidationPolicy in parentInterface.InvalidationPolicys.Elements)
                {
                    if (invalidationPolicy.DataElementRef == de)
                    {
                        ownedInvalidationPolicy = invalidationPolicy;
                    }
                    else
                    {
                        obsoleteInvalidationPolicies.Add(invalidationPolicy);
                    }
                }
                // Removal happens after the scan so the collection is not changed while its
                // elements are read.
                foreach (IInvalidationPolicy obsoleteInvalidationPolicy in obsoleteInvalidationPolicies)
                {
                    parentInterface.InvalidationPolicys.Remove(obsoleteInvalidationPolicy);
                }

                if (ownedInvalidationPolicy == null)
                {
                    ownedInvalidationPolicy = parentInterface.InvalidationPolicys.AddNew();
                    ownedInvalidationPolicy.DataElementRef = de;
                }
                ownedInvalidationPolicy.HandleInvalid = HandleInvalidEnum.dontInvalidate;
            }
        }

        private static IVariableDataPrototype CreateNewDataElement(InterfaceType interfaceType, IEnumerable<DataElement> dataElementList, ISenderReceiverInterface srIf)
        {
            string dataElementName = CreateInitialDataElementName(interfaceType, dataElementList);

            return srIf.DataElements.AddNew(dataElementName);
        }

        /// <summary>
        /// Picks the name shared by all non-empty collected names, otherwise the fallback for the
        /// port direction. Examples: speed, empty, speed gives speed; an empty first name followed
        /// by rpm gives rpm; speed then rpm gives input for a required port; no names gives input
        /// or output.
        /// </summary>
        private static string CreateInitialDataElementName(InterfaceType interfaceType, IEnumerable<DataElement> dataElementList)
        {
            string dataElementName = string.Empty;
            foreach (DataElement dataElement in dataElementList)
            {
                string argumentName = dataElement.Name;
                if (string.IsNullOrEmpty(dataElementName))
                {
                    dataElementName = argumentName;
                }
                else if (!string.IsNullOrEmpty(argumentName) && !string.Equals(dataElementName, argumentName))
                {
                    dataElementName = string.Empty;
                    break;
                }
            }

            if (string.IsNullOrEmpty(dataElementName))
            {
                dataElementName = (interfaceType == InterfaceType.Required) ? "input" : "output";
            }

            return dataElementName;
        }

        private static string GetInterfaceName(string portName)
        {
            return "IF_" + portName;
        }

        /// <summary>
        /// Builds, for each service, the list of data elements behind its intervention point
        /// references. Points are matched by name. Os-kind points add a DataElement built from
        /// true; other points add the automation entity their chosen reference resolves to, when it
        /// is a variable access, argument or variable prototype. Unmatched names, empty references
        /// and unresolved targets add nothing.
        /// </summary>
        private Dictionary<IRteInterventionService, List<DataElement>> GetReadWriteDataElements(IRte_RteIntervention rteConfig)
        {

            // Service references are matched against each point's ToString result; ToDictionary
            // throws if two points give the same string.
            Dictionary<string, IRteInterventionPoint> rtePoints = rteConfig.RteIntervention.RteInterventionPoint.ToDictionary((rteInterventionPoint) => rteInterventionPoint.ToString());


            Dictionary<IRteInterventionService, List<DataElement>> testServiceDataElements = new Dictionary<IRteInterventionService, List<DataElement>>();
            foreach (IRteInterventionService ts in rteConfig.RteIntervention.RteInterventionService)
            {
                testServiceDataElements.Add(ts, new List<DataElement>());

                foreach (string rteInterventionPointName in ts.RteInterventionPointRef)
                {
                    if (!string.IsNullOrEmpty(rteInterventionPointName) && rtePoints.TryGetValue(rteInterventionPointName, out IRteInterventionPoint rteInterventionPoint))
                    {
                        if (rteInterventionPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Os)
                        {
                            // Os-kind points need no reference: they add a DataElement built from
                            // true, and the loop moves to the next reference.
                            testServiceDataElements[ts].Add(new DataElement(true));
                            continue;
                        }


                        // Each later non-empty reference overrides the earlier ones, so the last
                        // kind in this order wins. Example: a point with both DataReadAccessRef
                        // and WriteVariableRef uses WriteVariableRef, and
                        // DelegationPortDataElementRef outranks all.
                        string refString = string.Empty;

                        refString = string.IsNullOrEmpty(rteInterventionPoint.DataReadAccessRef) ? refString : rteInterventionPoint.DataReadAccessRef;
                        refString = string.IsNullOrEmpty(rteInterventionPoint.DataWriteAccessRef) ? refString : rteInterventionPoint.DataWriteAccessRef;
                        refString = string.IsNullOrEmpty(rteInterventionPoint.DataReceivePointRef) ? refString : rteInterventionPoint.DataReceivePointRef;
                        refString = string.IsNullOrEmpty(rteInterventionPoint.DataReceivePointByValueRef) ? refString : rteInterventionPoint.DataReceivePointByValueRef;
                        refString = string.IsNullOrEmpty(rteInterventionPoint.DataSendPointRef) ? refString : rteInterventionPoint.DataSendPointRef;
                        refString = string.IsNullOrEmpty(rteInterventionPoint.ReadVariableRef) ? refString : rteInterventionPoint.ReadVariableRef;
                        refString = string.IsNullOrEmpty(rteInterventionPoint.WriteVariableRef) ? refString : rteInterventionPoint.WriteVariableRef;
                        refString = string.IsNullOrEmpty(rteInterventionPoint.OperationArgumentRef) ? refString : rteInterventionPoint.OperationArgumentRef;
                        refString = string.IsNullOrEmpty(rteInterventionPoint.DelegationPortDataElementRef) ? refString : rteInterventionPoint.DelegationPortDataElementRef;

                        // An intervention point with no access, variable, argument or delegation
                        // reference adds no data element; the next point is taken.
                        if (string.IsNullOrEmpty(refString))
                        {
                            // there are no data elements available, therefore nothing has to be done -> next point
                            continue;
                        }

                        // in this case, there is a reference to a data element that should be read and/or written, therefore get the referenced AUTOSAR entity
                        object dataElementEntity = rteConfig.GetReferenceTarget(refString);

                        // null reference check
                        if (dataElementEntity == null)
                        {
                            // the element does not exist yet, therefore nothing has to be done -> next point
                            continue;
                        }

                        // for the given AUTOSAR entity, now the corresponding automation entity is to be retrieved
                        object dataElementAutomation = AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(dataElementEntity);

                        // if automation entity is not a variable access, check if it is a parameter access
                        IVariableAccess dataElementVariableAccess = dataElementAutomation as IVariableAccess;
                        // The automation entity is classified in this order: variable access, then
                        // argument prototype, then variable prototype; any other kind is skipped.
                        IArgumentDataPrototype dataElementParameterAccess = dataElementAutomation as IArgumentDataPrototype;
                        IVariableDataPrototype dataElementVariable = dataElementAutomation as IVariableDataPrototype;

                        if (dataElementVariableAccess != null)
                        {
                            // in this case, the reference to data element is a variable access
                            testServiceDataElements[ts].Add(new DataElement(dataElementVariableAccess));
                        }
                        else if (dataElementParameterAccess != null)
                        {
                            //in this case, the reference to data element is a parameter access
                            testServiceDataElements[ts].Add(new DataElement(dataElementParameterAccess));
                        }
                        else if (dataElementVariable != null)
                        {
                            testServiceDataElements[ts].Add(new DataElement(dataElementVariable));
                        }

                    }
                }
            }

            // Services without usable points keep an empty list, which the port builders treat as
            // nothing to build.
            return testServiceDataElements;
        }
    }
}
